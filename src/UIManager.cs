using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using MEC;
using UnityEngine.Events;


namespace CyneTro
{
    /// <summary>
    /// Serializable so Unity can show and edit the entries of allDefaultIconSkins in the inspector.
    /// </summary>
    [System.Serializable]
    public class DefaultIconSkin
    {
        public Sprite defaultIcon;
    }

    public class UIManager : MonoBehaviour
    {
        //static
        public static UIManager I;
        public bool enableHudCanvasAlpha = true; //for debug
        
        /// <summary>
        /// Filled by HUDTag; EnablePlayerHud(false) hides every entry.
        /// </summary>
        public List<GameObject> allPlayerHuds;
        /// <summary>
        /// Holds only the HUDs that were active when last hidden, so re-enabling restores exactly
        /// those.
        /// </summary>
        public List<GameObject> currentlyDisabledPlayerHuds;
        
        public CanvasDialogue canvasDialogue;
        public GameObject blockerSceneFirstLaunch;
        public PopUpMessage popUpMessageCanvas;
        public GameObject savingIndicatorUI;
        public GameObject loadingSceneIndicatorUI;
        public CanvasGemConverter gemConverterUI;
        public CanvasItemDetail canvasItemDetail;
        public CanvasRewardGetPopup canvasRewardGetPopup;
        public CanvasPopupAutoDissapear canvasPopupAutoDissapear;
        public CanvasRating5Star canvasRating5Star;
        public CanvasReward canvasRewardItemSo;

        //show frame
        public Sprite frameCommon;
        public Sprite frameUncommon;
        public Sprite frameRare;
        public Sprite frameEpic;
        public Sprite frameLegendary;
        public Sprite frameGod; // Prestige
        
        public Sprite ascendingIcon;
        public Sprite descendingIcon;
        
        [Header("Scene Transition")]
        public Animator sceneTransAnim;
        public Animator sceneTransAnimTekotok;
        public TextMeshProUGUI sceneTransMessageText;
        public Image sceneTransColor;

        [Header("String")]
        public StringTextLoc featureComingSoonText;
        public StringTextLoc rewardIsClaimedText;
        public StringTextLoc playALittleLongerToClaimText;
        public StringTextLoc playAgainTomorrowToClaimText;

        public DefaultIconSkin[] allDefaultIconSkins;  

        //canvas Closer
        public List<CanvasLockPlayer> allActiveCanvasLockPlayer;
        
        public UnityEvent onCanvasLockPlayer;
        public UnityEvent onCanvasUnlockPlayer;
        
        void Awake()
        {
            if (I == null)
            {
                I = this;

                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        public void RegisterCanvasLockPlayer(CanvasLockPlayer canvasLockPlayer)
        {
            if(!allActiveCanvasLockPlayer.Contains(canvasLockPlayer))
            {
                // Fires each time a new canvas is added, even if others are already registered,
                // and runs before the add.
                onCanvasLockPlayer?.Invoke();
                allActiveCanvasLockPlayer.Add(canvasLockPlayer);
            };

            //pause game
            foreach (var canvasLock in allActiveCanvasLockPlayer)
            {
                if (canvasLock.pauseTime)
                {
                    Time.timeScale = 0;    
                }
            }
        }

        public void UnregisterCanvasLockPlayer(CanvasLockPlayer canvasLockPlayer)
        {   
            // Removing a canvas that was not registered does nothing.
            allActiveCanvasLockPlayer.Remove(canvasLockPlayer);

            // Time resumes only when the last canvas leaves. For example, with two registered, the
            // first Unregister returns here and the second fires the unlock event and sets
            // timeScale to 1.
            if (allActiveCanvasLockPlayer.Count > 0)
            {
                return;
            }

            //Resume Game
            onCanvasUnlockPlayer?.Invoke();
            Time.timeScale = 1;
        }

        //UI MATRIX
        public void OnOpenDialogueCanvas(DialogueController dialogueController, DialogueMatrix[] dialogueMatrices, float typingSpeed)
        {
            canvasDialogue.gameObject.SetActive(true);
            canvasDialogue.StartSpeech(dialogueController, dialogueMatrices, typingSpeed);
        }

        public void ShowRating5Star()
        {
            // Once the player has rated, the rating canvas is never opened again.
            if (GameManager.I.hasRateGame)
            {
                return;
            }

            canvasRating5Star.gameObject.SetActive(true);
        }

        public void ShowPopUpAutoDissapear(string text, AudioClip popUpSfx = null)
        {
            if (popUpSfx != null)
	        {
                AudioManager.I.PlaySound(popUpSfx);
	        }
            
            // Turning it off and on makes its disable and enable logic run again, even if it is
            // already showing, so a new message restarts it.
            canvasPopupAutoDissapear.gameObject.SetActive(false);
            canvasPopupAutoDissapear.gameObject.SetActive(true);

            // The text is set after enabling, so its enable logic runs while the previous message
            // is still shown.
            canvasPopupAutoDissapear.text.text = text;
        }

        public void ShowRewardSoUI(BaseItemSo itemSo)
        {
            canvasRewardItemSo.gameObject.SetActive(true);
            canvasRewardItemSo.ShowReward(itemSo);
        }

        public void ShowRewardSoUI(BaseItemSo[] itemSos)
        {
            canvasRewardItemSo.gameObject.SetActive(true);
            canvasRewardItemSo.ShowReward(itemSos);
        }

        public void ShowItemDetailUI(BaseItemSo itemSo)
        {
            canvasItemDetail.gameObject.SetActive(true);
            canvasItemDetail.Init(itemSo);
        }

        public void ShowItemRewardUI(BaseItemData rewardData)
        {
            canvasRewardGetPopup.gameObject.SetActive(true);
            canvasRewardGetPopup.Init(rewardData);
        }

        public void ShowItemRewardUI(BaseItemData[] rewardDatas)
        {
            canvasRewardGetPopup.gameObject.SetActive(true);
            canvasRewardGetPopup.Init(rewardDatas);
        }

        public void OpenCanvasItemDetail(BaseItemSo baseItemSo)
        {
            canvasItemDetail.gameObject.SetActive(true);

            canvasItemDetail.Init(baseItemSo);
        }

        /// <summary>
        /// Unknown rarities fall back to the common frame, as does BASIC.
        /// </summary>
        public Sprite GetRarityFrame(RarityType rarity)
        {
            switch (rarity)
            {
                case RarityType.BASIC:
                    return frameCommon;

                case RarityType.UNCOMMON:
                    return frameUncommon;

                case RarityType.RARE:
                    return frameRare;
                case RarityType.EPIC:
                    return frameEpic;

                case RarityType.LEGENDARY:
                    return frameLegendary;

                case RarityType.GOD:
                    return frameGod;
                    
                default:
                    return frameCommon;
            }

        }

        public string GetRarityString(RarityType rarity)
        {
            switch (rarity)
            {
                case RarityType.BASIC:
                    return "Basic";

                case RarityType.UNCOMMON:
                    return "Uncommon";

                case RarityType.RARE:
                    return "Rare";
                case RarityType.EPIC:
                    return "Epic";

                case RarityType.LEGENDARY:
                    // LEGENDARY is shortened to Legend, and unknown values read as Basic.
                    return "Legend";

                case RarityType.GOD:
                    return "GOD";
                    
                default:
                    return "Basic";
            }
        }

        public void EnablePlayerHud(bool enable)
        {
            // Re-enables only what the last hide recorded, then forgets it. With nothing recorded
            // this does nothing.
            if (enable)
            {
                //enable
                foreach (var hud in currentlyDisabledPlayerHuds)
                {
                    hud.SetActive(true);
                }

                currentlyDisabledPlayerHuds.Clear();

                return; 
            }
                
            //disable
            foreach (var hud in allPlayerHuds)
            {
                // Only HUDs that were visible are recorded. For example, with three HUDs of which
                // one is already hidden, two are recorded, all three are hidden, and a later
                // enable brings back just the two. A second hide records nothing new.
                if (hud.activeSelf)
                {
                    currentlyDisabledPlayerHuds.Add(hud);
                }

                hud.SetActive(false);
            }
        }

        public void PopupComingSoonMsg()
        {
            // Uses the single-argument PopupMessage, so any actions the popup still holds from an
            // earlier SetAction are left in place.
            PopupMessage("Fitur masih dalam pembuatan.\nSabar yak bang awkoawko");
        }

        public PopUpMessage PopupMessage(string text)
        {
            // Text is set before activation. On the popup's first activation its Awake runs during
            // SetActive and resets the button labels and No button.
            popUpMessageCanvas.message.text = text;
            popUpMessageCanvas.gameObject.SetActive(true);

            // Returned so the overloads below can call SetAction after activation, which Awake's
            // reset would otherwise undo on the first show.
            return popUpMessageCanvas;
        }

        public void PopupMessage(string text, UnityAction actionOnClose) 
        {
            PopupMessage(text).SetAction(actionOnClose);
        }

        public void PopupMessage(string text, UnityAction onOkayButton,UnityAction onNoButton) 
        {
            PopupMessage(text).SetAction(onOkayButton, onNoButton);
        }

        public void PopupMessage(string text, UnityAction onOkayButton, bool hasNoChoice) 
        {
            PopupMessage(text).SetAction(onOkayButton, hasNoChoice);
        }

        public void SetButtonPopupMessage(string text) 
        {
            // Labels set here revert to defaults when the popup is next disabled. If set before
            // its first activation, Awake overwrites them.
            popUpMessageCanvas.SetButtonCloseText(text);
        }

        public void SetButtonPopupMessage(string text, string text2) 
        {
            popUpMessageCanvas.SetButtonCloseText(text, text2);
        }

        //new logic
        public void SceneTransAutoCor(UnityAction action, float delayBeforeAction = 0f, float delayAfterAction = 0f)
        {
            // None of these coroutines is bound to a GameObject, so each sequence runs to the end
            // once started.
            Timing.RunCoroutine(SceneTransAutoCoroutine(action, delayBeforeAction, delayAfterAction));
        }

        public void SceneTransAutoCor(UnityAction action, string textMessage, float delayBeforeAction = 0f, float delayAfterAction = 0f)
        {
            Timing.RunCoroutine(SceneTransAutoCoroutine(action, textMessage, delayBeforeAction, delayAfterAction));
        }

        public void SceneTransAutoCor(UnityAction action, Color color, float delayBeforeAction = 0f, float delayAfterAction = 0f) 
        {
            Timing.RunCoroutine(SceneTransAutoCoroutine(action, color, delayBeforeAction, delayAfterAction));
        }

        public void SceneTransAutoCor(UnityAction action, Color color, Color textColor, string textMessage, float delayBeforeAction = 0f, float delayAfterAction = 0f) 
        {
            Timing.RunCoroutine(SceneTransAutoCoroutine(action, color, textColor, textMessage, delayBeforeAction, delayAfterAction));
        }

        public IEnumerator<float> SceneTransAutoCoroutine(UnityAction action, Color color, Color textColor, string textMessage, float delayBeforeAction = 0f, float delayAfterAction = 0f)
        {
            // The screen covers with the chosen color and message, then the action runs after the
            // one-second fade plus delayBeforeAction. For example, delays of 0.5 and 0.5 run the
            // action at 1.5 s and start the fade-out at 2 s.
            FadeSceneTrans(true, color, textColor, textMessage);
            
            // Matches the one-second wait in FadeSceneTransLogic, so the action runs only after
            // the screen is fully covered.
            yield return Timing.WaitForSeconds(1);

            yield return Timing.WaitForSeconds(delayBeforeAction);
            action?.Invoke();

            yield return Timing.WaitForSeconds(delayAfterAction);
            // This overload hides the message text, so the fade-out shows the color alone.
            FadeSceneTrans(false, color);
        }

        public IEnumerator<float> SceneTransAutoCoroutine(UnityAction action,Color color,float delayBeforeAction = 0f, float delayAfterAction = 0f)
        {
            FadeSceneTrans(true, color);
            yield return Timing.WaitForSeconds(1);
            yield return Timing.WaitForSeconds(delayBeforeAction);

            action?.Invoke();

            yield return Timing.WaitForSeconds(delayAfterAction);
            FadeSceneTrans(false, color);
        }

        public IEnumerator<float> SceneTransAutoCoroutine(UnityAction action, float delayBeforeAction = 0f, float delayAfterAction = 0f)
        {
            FadeSceneTrans(true);
            yield return Timing.WaitForSeconds(1);
            yield return Timing.WaitForSeconds(delayBeforeAction);

            action?.Invoke();

            yield return Timing.WaitForSeconds(delayAfterAction);
            FadeSceneTrans(false);
        }

        public IEnumerator<float> SceneTransAutoCoroutine(UnityAction action, string textMessage, float delayBeforeAction = 0f, float delayAfterAction = 0f)
        {
            FadeSceneTrans(true, textMessage);
            
            //fade in duration
            yield return Timing.WaitForSeconds(1);

            // This variant adds one extra second to each delay, so with both delays at 0 the
            // action runs at 2 s and the fade-out starts at 3 s.
            yield return Timing.WaitForSeconds(delayBeforeAction+1);

            action?.Invoke();

            yield return Timing.WaitForSeconds(delayAfterAction+1);

            // The string overload keeps the message visible through the fade-out.
            FadeSceneTrans(false, textMessage);
        }

        /// <summary>
        /// Plays the fade state from its start and calls the callback after a fixed one second,
        /// whatever the clip's real length. The local coroutine captures fadeIn and the callback.
        /// </summary>
        void FadeSceneTransLogic(bool fadeIn, UnityAction actionOnFinishFade = null)
        {
            IEnumerator<float> FadeOutEnumerator()
            {
                if (fadeIn)
                {
                    // Normalized time 0 on layer 0 restarts the state even if it is already
                    // playing, so a new fade interrupts one in progress.
                    sceneTransAnim.Play("Fade In", 0, 0);
                }
                else
                {
                    sceneTransAnim.Play("Fade Out", 0, 0);
                }

                yield return Timing.WaitForSeconds(1f);

                //actions after fade
                actionOnFinishFade?.Invoke();
            }

            // Bound to this GameObject, so the fade callback is tied to the manager's lifetime.
            Timing.RunCoroutine(FadeOutEnumerator().CancelWith(gameObject));
        }

        // Start Scene Transisition
        public void FadeSceneTrans(bool fadeIn, UnityAction actionOnFinishFade = null) 
        {
            // Overloads without a color reset the overlay to black, so a color from an earlier
            // transition never carries over.
            sceneTransColor.color = Color.black;
            sceneTransMessageText.gameObject.SetActive(false);

            FadeSceneTransLogic(fadeIn, actionOnFinishFade);
        }

        public void FadeSceneTrans(bool fadeIn, Color color, UnityAction actionOnFinishFade = null) 
        {
            sceneTransColor.color = color;
            sceneTransMessageText.gameObject.SetActive(false);

            FadeSceneTransLogic(fadeIn, actionOnFinishFade);
        }

        public void FadeSceneTrans(bool fadeIn, Color color, Color textColor, string textMessage, UnityAction actionOnFinishFade = null) 
        {
            sceneTransColor.color = color;
            sceneTransMessageText.gameObject.SetActive(true);
            // Only this overload sets the text color; the string-only overload keeps whatever
            // color was set last.
            sceneTransMessageText.color = textColor;
            sceneTransMessageText.text = textMessage;

            FadeSceneTransLogic(fadeIn, actionOnFinishFade);
        }

        public void FadeSceneTrans(bool fadeIn, string textMessage, UnityAction actionOnFinishFade = null) 
        {
            sceneTransColor.color = Color.black;
            sceneTransMessageText.gameObject.SetActive(true);
            sceneTransMessageText.text = textMessage;

            FadeSceneTransLogic(fadeIn, actionOnFinishFade);
        }
    }
}
