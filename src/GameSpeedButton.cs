/*
 * A game-speed button that changes the speed only when unlocked and otherwise shows a lock object.
 * Check runs on enable by default. It unlocks the button when bypassWithSuperBundle is set and
 * GameManager reports VIP, and in every other case leaves isUnlocked as it was. Clicking a locked
 * button shows a popup instead of changing the speed.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CyneTro
{
    public class GameSpeedButton : BaseButton
    {
        public GameSpeedType gameSpeedType;
        public bool checkOnEnable = true;
        public GameObject lockGo;
        public bool isUnlocked;
        public bool bypassWithSuperBundle;

        public UnityEvent onLocked;
        public UnityEvent onUnlocked;

        protected override void OnEnable()
        {
            base.OnEnable();
            if(checkOnEnable)
            {
                Check();
            }
        }

        public void Check()
        {
            if (bypassWithSuperBundle && GameManager.I.isVip)
            {
                OnUnlocked();
                return;
            }
        }

        public void OnLocked()
        {
            isUnlocked = false;
            lockGo.SetActive(true);
            onLocked?.Invoke();
        }

        public void OnUnlocked()
        {
            isUnlocked = true;
            lockGo.SetActive(false);
            onUnlocked?.Invoke();
        }

        public override void OnClick()
        {
            // The base click handling runs first, whether the button is locked or not.
            base.OnClick();

            if (isUnlocked)
                CanvasGameSpeed.I.OnClickGameSpeedBtn(gameSpeedType);
            else
            {
                UIManager.I.ShowPopUpAutoDissapear("Masih locked", null);
            }


        }
    }
}
