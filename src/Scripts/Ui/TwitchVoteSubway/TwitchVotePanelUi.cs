using System.Collections.Generic;
using Assets.Scripts.TwitchControllers;
using Assets.Scripts.Ui.TwitchScreen;
using UnityEngine;

namespace Assets.Scripts.Ui.TwitchVoteSubway
{
    // In-game panel of the chat's vote (#id) for the next item or trap, with the current vote counts.
    public class TwitchVotePanelUi : MonoBehaviour
    {
        private readonly List<TwitchItem> _items = new List<TwitchItem>();

        private void Start()
        {
            if (TwitchController.Instance == null || !TwitchController.Instance.TWITCH_ENABLED)
            {
                gameObject.SetActive(false);
                return;
            }

            foreach (var prefabValue in TwitchController.Instance.GetIngameVoteValues())
            {
                var item = new TwitchItem(gameObject, prefabValue, true);
                item.IsIngame = true;
                item.UpdateData();
                _items.Add(item);
            }
        }

        private void Update()
        {
            if (TwitchController.Instance == null) return;
            foreach (var item in _items)
            {
                item.VoteCount = TwitchController.Instance.GetVotes(item.Id);
                item.UpdateData();
            }
        }

        private void OnDestroy()
        {
            _items.ForEach(e => e.Destruct());
            _items.Clear();
        }
    }
}
