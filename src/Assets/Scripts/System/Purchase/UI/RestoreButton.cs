/*
 * Button that asks PurchaseManager to restore earlier purchases. It is interactable only when
 * three flags are all true: platform support, fixed once in Awake; a restoring flag that a click
 * clears and that either the success or the error callback sets again; and a flag the manager sets
 * through EnableButton. Only supported buttons register with the manager, and OnDestroy
 * unregisters under the same condition, so the two calls stay paired.
 */
using UnityEngine;
using UnityEngine.UI;


namespace HyperCasual.Store.Purchase
{
    /// <summary>
    /// 購入した課金を復旧するボタン
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class RestoreButton : MonoBehaviour, IPurchaseButton
    {
        private Button _button;

        /// <summary>
        /// プラットフォームがリストアをサポートしているかどうか
        /// </summary>
        protected bool isAvailableBySupported;

        /// <summary>
        /// ボタンの有効状態
        /// </summary>
        [SerializeField]
        protected ActionOnNonSupported actionOnNonSupported = ActionOnNonSupported.DeactivateGameObject;

        /// <summary>
        /// リストアの状態
        /// </summary>
        protected bool isAvailableByRestoring = true;

        /// <summary>
        /// PurchaseManager による状態
        /// </summary>
        protected bool isAvailableByManager = true;


        //===============================================
        // Properties
        //===============================================
        #region Properties

        protected Button button
        {
            get
            {
                // Looked up on first use and then cached, so Awake can use it before Start runs.
                if (_button == null)
                {
                    _button = GetComponent<Button>();
                }
                return _button;
            }
        }

        #endregion
        #region Methods

        //===============================================
        // Methods
        //===============================================
        protected void Awake()
        {
            isAvailableBySupported = PurchaseManager.IsPlatformToRestore();
            if (isAvailableBySupported)
            {
                PurchaseManager.Instance.AddButton(this);
                UpdateAvailable();
            }
            else
            {
                // Unsupported platforms apply the configured fallback; None leaves the button as
                // it is.
                switch (actionOnNonSupported)
                {
                    case ActionOnNonSupported.DisableButtonInteractive:
                        button.interactable = false;
                        break;
                    case ActionOnNonSupported.DeactivateGameObject:
                        gameObject.SetActive(false);
                        break;
                    // OnDestroy then sees isAvailableBySupported as false and skips RemoveButton,
                    // which matches the AddButton that never happened.
                    case ActionOnNonSupported.DestroyGameObject:
                        Destroy(gameObject);
                        break;
                }
            }
        }

        protected void Start()
        {
            button.onClick.AddListener(() =>
            {
                // Locks the button until the request finishes, so a second click cannot start
                // another restore while one is running.
                isAvailableByRestoring = false;
                UpdateAvailable();
                PurchaseManager.Instance.RestorePurchases(() =>
                {
                    isAvailableByRestoring = true;
                    UpdateAvailable();
                }, err =>
                {
                    isAvailableByRestoring = true;
                    UpdateAvailable();
                });
            });
        }

        protected void OnDestroy()
        {
            if (isAvailableBySupported)
            {
                PurchaseManager.Instance.RemoveButton(this);
            }
        }

        protected void UpdateAvailable()
        {
            // Example: a button that is supported and idle but disabled by the manager gives
            // false, because all three flags must be true.
            button.interactable = isAvailableBySupported && isAvailableByRestoring && isAvailableByManager;
        }

        public void UpdateButton()
        {
        }

        public void EnableButton(bool enable)
        {
            // Only the manager's flag changes here; a restore in progress still keeps the button
            // locked.
            isAvailableByManager = enable;
            UpdateAvailable();
        }

        #endregion

        public enum ActionOnNonSupported
        {
            None,
            DisableButtonInteractive,
            DeactivateGameObject,
            DestroyGameObject
        }
    }
}
