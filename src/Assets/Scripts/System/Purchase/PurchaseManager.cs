// Restore of store purchases: the manager the restore buttons register with, and their interface.
using System.Collections.Generic;
using UnityEngine;

namespace HyperCasual.Store.Purchase
{
    public interface IPurchaseButton
    {
        void UpdateButton();
        void EnableButton(bool enable);
    }

    /// <summary>
    /// Buttons register through AddButton, are switched off while a restore runs, and are switched
    /// back on when the SDK answers.
    /// </summary>
    public class PurchaseManager : BelviNia.TJIOS.Singleton<PurchaseManager>
    {
        private readonly List<IPurchaseButton> buttons = new List<IPurchaseButton>();

        public static bool IsPlatformToRestore()
        {
            return Application.platform == RuntimePlatform.IPhonePlayer;
        }

        public void AddButton(IPurchaseButton button)
        {
            buttons.Add(button);
            // A new button is refreshed at once, so it shows the current state without waiting for
            // a restore.
            button.UpdateButton();
        }

        public void RemoveButton(IPurchaseButton button)
        {
            buttons.Remove(button);
        }

        public void RestorePurchases(System.Action onDone, System.Action<string> onError)
        {
            Debug.Log("PurchaseManager: restore started");
            EnableButtons(false);
            // Whatever the outcome, the callback re-enables the buttons and calls onDone; ok only
            // changes the log line.
            TJSDKBase.Instance.RestorePay((id, ok) =>
            {
                Debug.Log("PurchaseManager: restore finished (" + (ok ? id : "nothing restored") + ")");
                EnableButtons(true);
                onDone();
            });
        }

        private void EnableButtons(bool enable)
        {
            // The loop runs over a copy, so a button that adds or removes itself inside
            // EnableButton does not break it.
            foreach (var button in buttons.ToArray())
            {
                button.EnableButton(enable);
            }
        }
    }
}
