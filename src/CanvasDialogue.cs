/*
 * Types dialogue lines into a TextMeshPro box one visible character at a time and steps through an
 * array of DialogueMatrix entries. StartSpeech stores the entries and the controller, resets the
 * index and calls DisplayMessage. DisplayMessage either completes the line being typed or starts
 * TypeMessageCor for the entry at currentMessageIndex. FinishTyping advances that index, so one
 * press completes the current line and the next press starts the following one. Past the last
 * entry the canvas plays its fade-out, and OnCloseDialogue resets the index, unfreezes the player
 * and raises the done callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
namespace CyneTro
{
    public class CanvasDialogue : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; if more than one instance wakes, the last one is kept.
        /// </summary>
        public static CanvasDialogue Instance;
        public TextMeshProUGUI dialogueText;
        public TextMeshProUGUI activeSpeakerText;

        public Button continueBtn;
        public GameObject continueIndicator;
        public Animator dialogueCanvasAnim;
        public Animator dialogueActorParentAnim;

        /// <summary>
        /// Seconds of real time waited after each visible character; StartSpeech overwrites it with
        /// the caller's value.
        /// </summary>
        public float typingSpeed = 0.02f;
        /// <summary>
        /// True from the start of TypeMessageCor until FinishTyping; DisplayMessage uses it to
        /// choose between completing a line and starting a new one.
        /// </summary>
        public bool isTyping;

        public AudioClip nextMsgSfx;

        public Color32 defaultMsgTextColor;

        public DialogueController dialogueController;
        [SerializeField] DialogueMatrix[] curDialogueMatricesData;
        [SerializeField] DialogueMatrix curDialogueData;
        [SerializeField] string curMessage;
        /// <summary>
        /// Index of the entry TypeMessageCor shows next; FinishTyping increments it, so while a
        /// finished line is on screen it already points one past that line.
        /// </summary>
        public int currentMessageIndex = 0;

        public List<GameObject> speechCams;

        public bool hasMultipleChoice;
        public GameObject choiceParent;

        public UnityEvent onDoneSpeech;
        public UnityEvent onNextSpeech;
        public UnityEvent onStartSpeech;
        public UnityEvent onFinishTyping;

        Coroutine typingCoroutine;

        /// <summary>
        /// Run once by FinishTyping and then cleared, so an action fires only for the line it was
        /// registered with.
        /// </summary>
        UnityAction onFinishTypingAction;

        /// <summary>
        /// Seconds since the current line began: grown in Update and zeroed by TypeMessageCor.
        /// </summary>
        public float curTypingDuration;
        public float typingDurationNeededToSkip;

        public AudioSource dialogAudioSource;
        public Canvas multipleChoiceCanvas;

        public bool useGibberishSound;
        public GameObject giberrishSoundGo;

        private void Awake()
        {
            Instance = this;
            // Captured before any entry can override the colour, so lines without an override can
            // return to it.
            defaultMsgTextColor = dialogueText.color;
        }
        private void OnEnable()
        {
            PlayerManager.I?.PlayerFreeze(true);
            activeSpeakerText.gameObject.SetActive(false);
            DefaultVisual();
            // UnityEvent.RemoveAllListeners drops only listeners added from code; listeners set in
            // the Inspector stay.
            continueBtn.onClick.RemoveAllListeners();

        }
        private void OnDisable()
        {
            PlayerManager.I?.PlayerFreeze(false);
        }

        void Update()
        {
            // Space goes through the same timing and multiple-choice checks as the continue
            // button.
            if (Input.GetKeyDown(KeyCode.Space))
            {
                OnContinueBtn();
            }
            curTypingDuration += Time.deltaTime;
        }

        void DefaultVisual()
        {
            continueIndicator.SetActive(true);
            hasMultipleChoice = false;
            choiceParent.SetActive(false);
        }
        void SetMultipleChoiceBtn(List<string> choices)
        {
            choiceParent.SetActive(true);
            continueIndicator.SetActive(false);
            hasMultipleChoice = true;

            // Every choice slot is hidden first, then the first choices.Count children are shown
            // and labelled, so choiceParent needs at least as many children as there are choices.
            foreach (Transform item in choiceParent.transform)
            {
                item.gameObject.SetActive(false);
            }
            for (int i = 0; i < choices.Count; i++)
            {
                choiceParent.transform.GetChild(i).gameObject.SetActive(true);
                choiceParent.transform.GetChild(i).GetComponentInChildren<TextMeshProUGUI>().text = choices[i];
                Canvas.ForceUpdateCanvases();

            }
        }
        /// <summary>
        /// Hides the choice slots and moves on to the next entry.
        /// </summary>
        public void OnChooseMultipleChoice(int index)
        {
            print("you chose " + index);
            choiceParent.SetActive(false);
            continueIndicator.SetActive(true);
            hasMultipleChoice = false;

            DisplayMessage();
        }

        public void OnContinueBtn()
        {
            // Presses sooner than typingDurationNeededToSkip seconds after a line started are
            // dropped; with 0.3, a press at 0.1 s does nothing.
            if(curTypingDuration < typingDurationNeededToSkip) { return; }
            // While choices are shown, only OnChooseMultipleChoice can move the dialogue on.
            if (hasMultipleChoice)
            {
                return;
            }

            DisplayMessage();
        }

        public void StartSpeech(DialogueController dialogueController, DialogueMatrix[] dialogueMatrices, float typingSpeed)
        {
            // Settings come from the caller on each call, so they apply only to this speech.
            useGibberishSound = dialogueController.useGibberishSound;
            this.typingSpeed = typingSpeed;

            curDialogueMatricesData = dialogueMatrices;
            onStartSpeech.Invoke();
            this.dialogueController = dialogueController;
            PlayerManager.I?.PlayerFreeze(true);
            currentMessageIndex = 0;
            DisplayMessage();
        }

        /// <summary>
        /// Stops the typing coroutine, shows the whole current message at once with its tags, then
        /// runs FinishTyping so the index advances as if typing had completed.
        /// </summary>
        public void SkipTypingDelay()
        {
            if (typingCoroutine != null)
            {
                StopCoroutine(typingCoroutine);
            }
            dialogueText.text = GetFullMessage();
            FinishTyping();
        }

        private void FinishTyping()
        {

            isTyping = false;
            // Advancing here rather than when a line starts is what makes the next DisplayMessage
            // pick the following entry.
            currentMessageIndex++;
            if (useGibberishSound)
                giberrishSoundGo.SetActive(false);
            onFinishTyping?.Invoke();
            onFinishTypingAction?.Invoke();
            onFinishTypingAction = null;
        }

        private void RegisterOnFinishTypingAction(UnityAction onFinishTypingAction)
        {
            this.onFinishTypingAction = null;
            this.onFinishTypingAction = onFinishTypingAction;
        }

        public void DisplayMessage()
        {

            // The controller and listeners are notified on every call, whether a line is completed
            // or a new one starts.
            if (dialogueController != null)
            {
                dialogueController.OnNextSpeech();
            }

            if (useGibberishSound)
                giberrishSoundGo.SetActive(true);
            onNextSpeech.Invoke();

            // A press during typing only completes the current line; the following line needs
            // another call.
            if (isTyping)
            {
                SkipTypingDelay();
                return;
            }


            typingCoroutine = StartCoroutine(TypeMessageCor());
        }

        void DialogueDone()
        {
            dialogueCanvasAnim.Play("Fade Out");
        }
        public void OnCloseDialogue()
        {
            print("DONE");
            currentMessageIndex = 0;
            PlayerManager.I?.PlayerFreeze(false);

            if (dialogueController != null)
            {
                dialogueController.OnDoneSpeech();
            }

            onDoneSpeech.Invoke();
        }
        IEnumerator TypeMessageCor(bool useLoopVersion = false)
        {
            isTyping = true;
            curTypingDuration = 0;

            AudioManager.I.PlaySound(nextMsgSfx);
            // Past the last entry, the fade-out plays and FinishTyping clears isTyping without any
            // line being typed.
            if (currentMessageIndex >= curDialogueMatricesData.Length)
            {
                DialogueDone();
                FinishTyping();
                yield break;
            }

            // Layer 0 at normalized time 0 restarts Pop from its first frame even if it is already
            // playing.
            dialogueActorParentAnim.Play("Pop", 0, 0);
            curDialogueData = curDialogueMatricesData[currentMessageIndex];
            curMessage = curDialogueData.messageText.StringText;

            if (curDialogueData.dialogueSfx != null)
            {
                if (dialogAudioSource.isPlaying)
                {
                    dialogAudioSource.Stop();
                }
                dialogAudioSource.PlayOneShot(curDialogueData.dialogueSfx);
            }

            dialogueText.text = "";
            DialogueActorSo curSpeakerData = curDialogueData.actorSo;

            if (curDialogueData.useOverrideTextColor)
            {
                dialogueText.color = curDialogueData.overrideTextColor;
            }
            else
            {
                dialogueText.color = defaultMsgTextColor;
            }

            //Set Speaker 
            if (curSpeakerData != null)
            {
                activeSpeakerText.gameObject.SetActive(true);
                activeSpeakerText.color = curSpeakerData.nameColor;
                if (curDialogueData.hideActorName)
                {
                    activeSpeakerText.text = "???";
                }
                else
                {
                    activeSpeakerText.text = curSpeakerData.nameText.StringText;
                }

                // Applied after the name and ??? choice, so the override replaces both.
                if (curDialogueData.useOverrideActorName)
                {
                    activeSpeakerText.text = curDialogueData.overrideActorName;
                }
            }
            else
            {
                activeSpeakerText.gameObject.SetActive(false);
            }

            if (curDialogueData.hasMultipleChoice)
            {
                List<string> multipleChoicesText = new List<string>();
                foreach (var textData in curDialogueData.multipleChoicesText)
                {
                    multipleChoicesText.Add(textData.StringText);
                }
                // The choice buttons appear only once typing finishes or is skipped, through
                // FinishTyping.
                RegisterOnFinishTypingAction(() =>
                {
                    SetMultipleChoiceBtn(multipleChoicesText);
                });
            }
            else
            {
                DefaultVisual();
            }
            // Characters from '<' through '>' are buffered and added in one step with no wait, so
            // rich-text tags never show half typed and add no delay; "<b>Hi</b>" waits twice, 0.04
            // s at a speed of 0.02.
            bool tagOpened = false;
            string xmlBuffer = "";

            for (int i = 0; i < curMessage.Length; i++)
            {

                char c = curMessage[i];

                if (c == '<')
                {
                    tagOpened = true;
                    xmlBuffer += c;
                }
                else if (c == '>')
                {
                    // A '>' with no open tag is also appended at once, without a wait.
                    tagOpened = false;
                    xmlBuffer += c;
                    dialogueText.text += xmlBuffer;
                    xmlBuffer = "";
                }
                else if (tagOpened)
                {
                    xmlBuffer += c;
                }
                else
                {
                    dialogueText.text += curMessage[i];

                    // WaitForSecondsRealtime ignores Time.timeScale, so typing continues when
                    // timeScale is 0.
                    yield return new WaitForSecondsRealtime(typingSpeed);
                }

            }
            // A '<' that is never closed is not a tag, so its text is shown as it is.
            dialogueText.text += xmlBuffer;

            FinishTyping();
        }

        string GetFullMessage()
        {
            return curMessage;
        }
    }
}
