/*
 * Lets a tester pick a DecalE kind with keys 1 and 2 and paint it with the mouse through a Drawer.
 * Each frame it shows the chosen name in a Text and raycasts from the cursor to move a pointer.
 * For each mouse button it raycasts again, moves the Drawer to the hit and calls one Drawer
 * method.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Rewired;
using static DecalFXObj;


public class DrawerTester : MonoBehaviour
{
    public Drawer DrawerComp;
    public DecalE DecalElement = DecalE.BurningOil;
    public Text TextMesh;

    public GameObject Pointer;

    /// <summary>
    /// Index behind DecalElement. It starts at 0 whatever the Inspector sets DecalElement to, so
    /// the first key press steps from index 0.
    /// </summary>
    int enumCnt = 0;

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            enumCnt += 1;
            // Wraps past the last name: with three names, 2 + 1 = 3 becomes 0. The cast assumes
            // DecalE values run from 0 to n-1.
            if (enumCnt >= Enum.GetNames(typeof(DecalE)).Length)
            {
                enumCnt = 0;
            }
            DecalElement = (DecalE)enumCnt;
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            enumCnt -= 1;
            if (enumCnt < 0)
            {
                enumCnt = Enum.GetNames(typeof(DecalE)).Length - 1;
            }
            DecalElement = (DecalE)enumCnt;
        }

        TextMesh.text = DecalElement.ToString();

        Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
        RaycastHit hit;

        // The mask keeps only hits on layers 0, 10, 15 and 17; on a miss the pointer stays where
        // it was.
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << 0 | 1 << 10 | 1 << 15 | 1 << 17))
        {
            Pointer.transform.position = new Vector3(hit.point.x, hit.point.y, hit.point.z);
        }

        // While the button is held, BeginLineDecal is called every frame; any frame without it
        // held calls StopLineDecal.
        if (Input.GetMouseButton(0))
        {
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << 0 | 1 << 10 | 1 << 15 | 1 << 17))
            {
                DrawerComp.transform.position = new Vector3(hit.point.x, hit.point.y, hit.point.z);

                // Translate uses the Drawer's local axes by default, so this is a one-unit lift
                // along the normal only when the Drawer is unrotated.
                DrawerComp.transform.Translate(hit.normal);

                DrawerComp.BeginLineDecal(DecalElement);
            }
            
        }
        else
       DrawerComp.StopLineDecal();
        if (Input.GetMouseButtonDown(1))
        {
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << 0 | 1 << 10 | 1 << 15 | 1 << 17))
            {
                DrawerComp.transform.position = new Vector3(hit.point.x, hit.point.y, hit.point.z);

                DrawerComp.transform.Translate(hit.normal);
                DrawerComp.AddPuddleDecal(DecalElement);
            }
        }

        if (Input.GetMouseButtonDown(2))
        {
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << 0 | 1 << 10 | 1 << 15 | 1 << 17))
            {
                DrawerComp.transform.position = new Vector3(hit.point.x, hit.point.y, hit.point.z);

                DrawerComp.transform.Translate(hit.normal);


                DrawerComp.AddStampDecal(DecalElement);
            }
        }

        if (Input.GetMouseButtonDown(3))
        {
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << 0 | 1 << 10 | 1 << 15 | 1 << 17))
            {
                DrawerComp.transform.position = new Vector3(hit.point.x, hit.point.y, hit.point.z);

                DrawerComp.transform.Translate(hit.normal);


                DrawerComp.ChangeByImpact(DecalElement);
            }
        }

    }
}
