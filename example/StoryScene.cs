// [story] content and scene parts: the tutorials, the tutorial popup and object, the NPC's dialogue and its canvas.
using System.Linq;
using CyneTro;
using FIMSpace.FLook;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using static Build;

static class StoryScene
{
    /// <summary>The tutorial opened on a first play (several pages) and the one the tutorial object teaches (one page).</summary>
    public static TutorialSo FirstTutorial { get; private set; }
    /// <summary>
    /// Both tutorials and the dialogue are set in AddContent and read by BuildMenu and Build, so
    /// AddContent must run before them or they get null.
    /// </summary>
    public static TutorialSo ObjTutorial { get; private set; }
    public static DialogueGroupSo NpcDialogue { get; private set; }

    /// <summary>
    /// The showcase type is Video only when a clip is given; otherwise it is Screenshot, even if no
    /// sprite was passed either.
    /// </summary>
    static HowToPlayData Page(string title, string desc, Sprite shot = null, VideoClip video = null) => new HowToPlayData
    {
        tutorTitleText = Str(title), tutorDescText = Str(desc), tutorScreenshot = shot, tutorVideo = video,
        tutorShowcaseType = video != null ? TutorialShowcaseType.Video : TutorialShowcaseType.Screenshot,
    };

    /// <summary>Assets, once per game start (databases are filled before the managers wake).</summary>
    public static void AddContent(Content c)
    {
        // Three pages: the second shows a video, and the first and third show screenshots.
        FirstTutorial = Content.Item<TutorialSo>("TUTORIAL_BASIC", "Cara Bermain", t => t.tutorialDatas = new[]
        {
            Page("Berjalan", "Gerakkan karakter ke area berikutnya.", Sprite("tutor_walk")),
            Page("Menyerang", "Ketuk layar untuk menyerang hantu.", video: VideoClip.Create("tutor_attack", 2)),
            Page("Kantong Uang", "Tukar kantong uang menjadi uang.", Sprite("tutor_bag")),
        });
        ObjTutorial = Content.Item<TutorialSo>("TUTORIAL_INTERACT", "Interaksi", t => t.tutorialDatas = new[]
        {
            Page("Interaksi", "Dekati objek lalu tekan Interact.", Sprite("tutor_interact")),
        });
        // Both tutorials are stored under their ids as keys, so the two ids must differ.
        foreach (var t in new[] { FirstTutorial, ObjTutorial }) c.tutorialDb.baseItemList.Add(t.id, t);

        var lurah = Content.Item<DialogueActorSo>("ACTOR_LURAH", "Pak Lurah", a => { a.nameColor = new Color32(255, 160, 0, 255); a.messageColor = new Color32(255, 255, 255, 255); });
        var player = Content.Item<DialogueActorSo>("ACTOR_PLAYER", "Kamu", a => { a.isPlayer = true; a.nameColor = new Color32(60, 160, 255, 255); a.messageColor = new Color32(255, 255, 255, 255); });
        // The first message hides the speaker's name. The second offers two choices. The third is
        // the player's line, shown under the name "Pendekar" instead of the actor's own name.
        NpcDialogue = Content.Item<DialogueGroupSo>("DIALOGUE_LURAH", "Pak Lurah", d => d.dialogueMatrices = new[]
        {
            new DialogueMatrix { actorSo = lurah, messageText = Str("Psst... kamu di sana!"), hideActorName = true },
            new DialogueMatrix { actorSo = lurah, messageText = Str("Aku <b>Pak Lurah</b>. Mau bantu usir hantu?"), hasMultipleChoice = true,
                multipleChoicesText = new[] { Str("Siap!"), Str("Nanti dulu") }.ToList() },
            new DialogueMatrix { actorSo = player, messageText = Str("Serahkan padaku."), useOverrideActorName = true, overrideActorName = "Pendekar" },
        });
    }

    /// <summary>Boot scene parts: the tutorial popup and the dialogue canvas.</summary>
    public static void BuildBoot(UIManager ui, Content c)
    {
        // The popup starts inactive under the UIManager. Its Close button calls DisableGameObject
        // on its own PopUpUITag.
        var popup = Ui<CanvasTutorialPopup>("CanvasTutorialPopup", ui.transform, false);
        popup.gameObject.AddComponent<CanvasGroup>();
        var tag = popup.gameObject.AddComponent<PopUpUITag>();
        // The Prev and Next buttons call this BaseNextPrev to step through the pages.
        var pages = popup.gameObject.AddComponent<BaseNextPrev>();
        popup.tutorTitleText = Text(popup.transform, "Title");
        popup.tutorDescText = Text(popup.transform, "Description");
        popup.tutorScreenshotImage = Ui<Image>("Screenshot", popup.transform);
        popup.tutorVideoRawImage = Ui<RawImage>("Video", popup.transform);
        // The video plays in a loop on the RawImage's object.
        popup.videoPlayer = popup.tutorVideoRawImage.gameObject.AddComponent<VideoPlayer>();
        popup.videoPlayer.isLooping = true;
        popup.pageText = Text(popup.transform, "Page");
        popup.prevBtn = Button(popup.transform, "Prev", "<", pages, "Prev").gameObject;
        popup.nextBtn = Button(popup.transform, "Next", ">", pages, "Next").gameObject;
        popup.closeBtn = Button(popup.transform, "Close", "Close", tag, "DisableGameObject").gameObject;
        // Passing true includes inactive objects; if the scene has no TutorialManager, the
        // assignment throws.
        Object.FindObjectOfType<TutorialManager>(true).canvasTutorialPopup = popup;

        var dialogue = Ui<CanvasDialogue>("CanvasDialogue", ui.transform, false);
        var anim = dialogue.gameObject.AddComponent<Animator>();
        anim.AddState("Pop", 0.2f);
        // "Fade Out" lasts 0.5 seconds, calls OnCloseDialogue at 0.4 and DisableGO at 0.5.
        anim.AddState("Fade Out", 0.5f, (0.4f, "OnCloseDialogue", null), (0.5f, "DisableGO", null));
        dialogue.gameObject.AddComponent<CustomAnimationEvent>();
        // The same Animator serves as both the canvas animator and the actor-parent animator.
        dialogue.dialogueCanvasAnim = dialogue.dialogueActorParentAnim = anim;
        dialogue.activeSpeakerText = Text(dialogue.transform, "Speaker");
        dialogue.dialogueText = Text(dialogue.transform, "Message");
        dialogue.continueBtn = Button(dialogue.transform, "Continue", null, dialogue, "OnContinueBtn");
        dialogue.continueIndicator = Ui("ContinueIndicator", dialogue.continueBtn.transform);
        Text(dialogue.continueIndicator.transform, "Text", "▼");
        dialogue.choiceParent = Ui("Choices", dialogue.transform, false);
        // Makes two choice buttons, matching the two choices in NpcDialogue's second message. Each
        // button starts hidden with an empty label and calls OnClick on its own
        // MultipleChoiceDialogueBtn.
        for (int i = 0; i < 2; i++)
        {
            var choice = Button(dialogue.choiceParent.transform, "Choice" + (i + 1), "", null, active: false);
            Wire(choice.onClick, choice.gameObject.AddComponent<MultipleChoiceDialogueBtn>(), "OnClick");
        }
        dialogue.typingDurationNeededToSkip = 0.2f;
        dialogue.nextMsgSfx = Clip("next_message", 0.1f);
        // The gibberish AudioSource starts inactive and loops randomly between two clips.
        var gibberish = Add<AudioSource>("Gibberish", dialogue.transform, false);
        gibberish.gameObject.AddComponent<LoopRandomAudio>().audioClips = new[] { Clip("gibberish_a", 0.2f), Clip("gibberish_b", 0.3f) }.ToList();
        dialogue.giberrishSoundGo = gibberish.gameObject;
        // SceneHelpers.BuildBoot reads ui.canvasDialogue and looks for the "Pop" state with First,
        // which throws if no state matches. This method must therefore run before it.
        ui.canvasDialogue = dialogue;
    }

    /// <summary>Menu scene parts: a first play opens the first tutorial.</summary>
    public static void BuildMenu(Transform menu, Content c)
    {
        // On a first play, OpenTutorial is called with FirstTutorial, which must already be set by
        // AddContent.
        Wire(Object.FindObjectOfType<FirstTimePlayChecker>(true).onFirstTimePlaying, Object.FindObjectOfType<TutorialManager>(true), "OpenTutorial", FirstTutorial);
    }

    /// <summary>Gameplay scene parts: the tutorial object and the NPC's dialogue.</summary>
    public static void Build(Content c)
    {
        // The tutorial spot sits in the first area at (−4, 0, −2). The sign under it starts
        // inactive, and the spot's TutorialObjChecker holds a reference to it.
        var spot = Go("TutorialSpot", GameplayScene.Areas[0].transform);
        spot.transform.localPosition = new Vector3(-4, 0, -2);
        var obj = Go("TutorialSign", spot.transform, false).AddComponent<TutorialObj>();
        obj.tutorialSo = ObjTutorial;
        spot.AddComponent<TutorialObjChecker>().tutorialObj = obj;
        // The collider is added first and then fetched with GetComponent to give it a radius of 2.
        obj.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        obj.GetComponent<SphereCollider>().radius = 2;
        var read = obj.gameObject.AddComponent<BaseInteractableObj>();
        read.objName = Str("Papan Tutorial");
        // Interacting opens ObjTutorial and also calls OnFinishTutorial on the sign.
        Wire(read.onInteract, Object.FindObjectOfType<TutorialManager>(true), "OpenTutorial", ObjTutorial);
        Wire(read.onInteract, obj, "OnFinishTutorial");

        // The first area needs a direct child named "NPC" with a DialogueController, or these
        // lines throw.
        var npc = GameplayScene.Areas[0].transform.Find("NPC").gameObject;
        var talk = npc.GetComponent<DialogueController>();
        talk.dialogueGroupSo = NpcDialogue; talk.dialogueType = DialogueType.NONE;
        talk.animator = npc.AddComponent<Animator>();
        // The NPC's Animator gets an "Idle" and a "Talk" state, each of length 1.
        talk.animator.AddState("Idle", 1); talk.animator.AddState("Talk", 1);
        npc.AddComponent<FLookAnimator>();
    }
}
