/*
 * Holds a dialogue asset and a dialogue type for one speaker and drives the start and end of a
 * conversation. StartSpeech plays the talk animation, enables the dialogue camera and passes the
 * lines and typing speed to the UI manager. OnNextSpeech and OnDoneSpeech raise their events, and
 * at the end OnDoneSpeech also restores the idle animation and disables the camera.
 */
using CyneTro;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


    public class DialogueController : MonoBehaviour
    {
        [Header("Dialogue configuration")]
        public Animator animator;
        public DialogueGroupSo dialogueGroupSo;
        public DialogueType dialogueType;

        public UnityEvent onDoneSpeech;
        public UnityEvent onNextSpeech;
        public UnityEvent onStartSpeech;

        public GameObject camDialogue;
        public Transform playerTeleportDialogueSpot;
        
        public bool useGibberishSound = true;
        public bool useTeleportPlayer = true;
        private void Start()
        {
        }

        public void ChangeDialogue(DialogueGroupSo dialogueGroupSo)
        {
            this.dialogueGroupSo = dialogueGroupSo;
        }

        public void ChangeDialogueType(DialogueType dialogueType)
        {
            this.dialogueType = dialogueType;
        }

        #region Speech

        public void StartSpeech()
        {
            // Uses the matrices and typing speed of the asset held at call time, so call
            // ChangeDialogue first if a different asset should play.
            StartSpeech(GetDialogueMatrix(), dialogueGroupSo.typingSpeed);
        }

        public DialogueMatrix[] GetDialogueMatrix()
        {
            return dialogueGroupSo.dialogueMatrices;
        }

        public void StartSpeech(DialogueMatrix[] dialogueMatrices, float typingSpeed)
        {
            //if dialogue matrices is empty, just skip everything and do stuff IMMEDIATELY
            if (dialogueMatrices.Length == 0)
            {
                // With no lines the dialogue UI is never opened, but the start and done events
                // still fire, in that order.
                onStartSpeech?.Invoke();
                onDoneSpeech?.Invoke();
                return;
            }

            if (animator) animator.CrossFade("Talk", 0.1f);
            camDialogue?.SetActive(true);
            
            UIManager.I.OnOpenDialogueCanvas(this, dialogueMatrices, typingSpeed);
            onStartSpeech?.Invoke();
        }

        public void OnDoneSpeech()
        {
            if (animator) animator?.CrossFade("Idle", 0.1f);
            onDoneSpeech?.Invoke();
            
            camDialogue?.SetActive(false);
          
            // A NONE type becomes LOOP_DIALOGUE once a speech finishes, so the new type applies
            // from the next conversation on.
            if (dialogueType == DialogueType.NONE)
            {
                dialogueType = DialogueType.LOOP_DIALOGUE;
            }
        }

        public void OnNextSpeech()
        {
            onNextSpeech?.Invoke();
        }

        #endregion
    }
