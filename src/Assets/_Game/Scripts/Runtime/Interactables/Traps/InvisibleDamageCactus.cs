/*
 * Knocks back a character that touches the cactus trigger, unless the character is driving. The
 * character takes 0.1 physical damage and makes a short jump two units straight away from the
 * cactus, stopping at the first obstacle in the way, while the cactus briefly swells and shrinks
 * back. Player input is switched off for the 0.2 s jump.
 */
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;
using DG.Tweening;

public class InvisibleDamageCactus : MonoBehaviour
{
    void OnTriggerEnter(Collider col)
    {
        MainAction(col);
    }

    private void MainAction(Collider col)
    {
        CharacterHealth ch = col.gameObject.GetComponent<CharacterHealth>();
        bool player = col.gameObject.HasTag("PLAYER");

        if (ch != null && !ch.animations.isDriving)
        {
            ch.ReceiveDamage(0.1f, DamageType.PHYSICAL);

            // Direction from the victim to the cactus, normalised; subtracting it twice gives a
            // point two units beyond the victim, e.g. cactus (0,0,0) and victim (1,0,0) give
            // (3,0,0).
            Vector3 targetPos = transform.position - col.transform.position;
            targetPos.Normalize();
            targetPos = col.transform.position - 2 * targetPos;

            Ray ray = new Ray(col.transform.position,  targetPos - col.transform.position);

            RaycastHit hit;

            Physics.Raycast(ray, out hit, Vector3.Distance(col.transform.position, targetPos));

            // When the ray hits something before the target, the landing point is pulled in to the
            // hit point.
            if(hit.collider != null)
                targetPos = hit.point;

            if (player) AppController.instance.input.SetGameInputEnabled(false);

            ch.transform.DOJump(targetPos, 1f, 1, 0.2f).OnComplete(delegate() {

                if (player) AppController.instance.input.SetGameInputEnabled(true);

            });

            transform.DOScale(new Vector3(1.3f, 1.2f, 1.3f), 0.2f).OnComplete(delegate () {

                transform.DOScale(Vector3.one, 0.2f);

            });

        }
    }

}
