// [helpers] scene parts: motion (a shrine in area 1, the enemies' canvases), timing and spawning (a dukun's camp and
// a graveyard in area 1, the enemies' radar), audio (scene music, boss music, beat lighting, enemy moans, dialogue pops).
using System.Linq;
using CyneTro;
using FMODUnity;
using UnityEngine;
using UnityEngine.Rendering;
using static Build;

static class SceneHelpers
{
    /// <summary>
    /// These clips are set in AddContent and read by Build and BuildBoot, so AddContent must run
    /// first or those methods will get null clips.
    /// </summary>
    public static AudioClip Ambience, BossMusic, PopSfx;
    public static AudioClip[] Moans;
    /// <summary>The beat music by enemy count: 30-50, 26-30, 21-25, 16-20, under 15.</summary>
    public static readonly string[] MusicEvents = { "event:/Music/Horde50", "event:/Music/Horde30", "event:/Music/Horde25", "event:/Music/Horde20", "event:/Music/Calm" };

    /// <summary>Assets, once per game start: clips, the music events, and the enemy prefabs' helpers.</summary>
    public static void AddContent(Content c)
    {
        Ambience = Clip("gameplay_ambience", 40); BossMusic = Clip("boss_music", 30); PopSfx = Clip("pop", 0.1f);
        Moans = new[] { Clip("moan_a", 0.4f), Clip("moan_b", 0.6f) };
        // Gives all five beat-music events the same settings.
        foreach (var e in MusicEvents) RuntimeManager.SetEventLength(e, 16, true);
        // The explicit EnemySo loop type casts each value, so a database entry of any other type
        // would throw an InvalidCastException.
        foreach (EnemySo so in c.enemyDb.baseItemList.Values)
        {
            var e = so.enemyObj;
            // Transform.Find only looks at direct children; each enemy prefab needs a child named
            // "Canvas", or this line throws a NullReferenceException.
            e.transform.Find("Canvas").gameObject.AddComponent<WorldCanvasLookAtCam>();
            // Creates the center point once as an asset and places it one unit above the enemy's
            // root.
            var center = Host.Asset(() => Go("Center", e.transform)).transform;
            center.localPosition = new Vector3(0, 1, 0);
            e.gameObject.AddComponent<CenterPoint>().centerPointTransform = center;
            var moan = e.gameObject.AddComponent<PlayRandomSoundUtility>();
            // The moan utility starts on awake and picks from the two Moans clips.
            moan.playOnAwake = true; moan.sfxs = Moans;
            moan.audioSource = e.gameObject.AddComponent<AudioSource>();
            // The new AudioSource does not play on awake by itself.
            moan.audioSource.playOnAwake = false;
            // When the enemy dies, CancelInvokeRepeating is called on the moan utility.
            Wire(e.baseHealth.onDead, moan, "CancelInvokeRepeating", null);
            // Non-boss enemies end here, so only bosses get the music switching below.
            if (so.enemyDifficultySo.enemyType != EnemyType.BOSS) continue;
            var music = e.gameObject.AddComponent<ChangeMusicController>();
            music.bgm = BossMusic;
            // Passing true includes inactive children. A boss prefab without a RadarPlayerRange
            // would leave radar null and fail on the next line.
            var radar = e.GetComponentInChildren<RadarPlayerRange>(true);
            // When the player enters the boss's range, the music changes to BossMusic; when the
            // player leaves, PrevMusic is called.
            Wire(radar.onPlayerInRange, music, "ChangeMusic", null);
            Wire(radar.onPlayerOutRange, music, "PrevMusic", null);
        }
    }

    /// <summary>Boot scene parts: the dialogue canvas's pop animation plays its sound.</summary>
    public static void BuildBoot(UIManager ui, Content c) =>
        ui.canvasDialogue.dialogueActorParentAnim.states.First(s => s.name == "Pop").events
            .Add(new UnityEngine.AnimationEvent { time = 0, functionName = "PlaySound", argument = PopSfx });

    /// <summary>Gameplay scene parts, after everything else is built.</summary>
    public static void Build(Content c)
    {
        // Ambient music starts on awake. When a gacha starts on the HUD's CanvasGacha,
        // PauseMusic(true) is called, so the HUD must already contain that canvas.
        var music = Add<ChangeMusicController>("GameplayMusic");
        music.bgm = Ambience; music.playOnAwake = true;
        Wire(GameplayScene.Hud.GetComponentInChildren<CanvasGacha>(true).onStartGacha, music, "PauseMusic", true);
        var lighting = Add<SyncLightingWithTempoMarkers>("MusicLighting");
        lighting.volume = lighting.gameObject.AddComponent<Volume>();
        lighting.volume.sharedProfile = So<VolumeProfile>("BeatVignette");
        // Resolves the same five event names in the same order, so the bands described for
        // MusicEvents still line up with their entries.
        lighting.enemyMusicEvents = MusicEvents.Select(EventReference.Find).ToArray();
        // The horde goes into the second area (Areas[1]); the shrine, camp and graves all go into
        // the first area.
        Horde(c, GameplayScene.Areas[1]);
        Shrine(GameplayScene.Areas[0].transform);
        Camp(GameplayScene.Areas[0].transform);
        Graves(GameplayScene.Areas[0].transform);
    }

    /// <summary>Fourteen more ghosts in area 2, so its count (16) puts the beat music in another band than area 1's.</summary>
    static void Horde(Content c, AreaObj area)
    {
        // Places the spawners in two rows of seven, 4.5 apart: x = −13.5 + 4.5 × (i % 7) runs from
        // −13.5 to 13.5, and z is 3 for i < 7, otherwise 15. For example, i = 9 gives (−4.5, 0,
        // 15).
        for (int i = 0; i < 14; i++)
        {
            var s = Add<EnemySpawner>("HordeSpawner", area.transform);
            s.transform.localPosition = new Vector3(-13.5f + 4.5f * (i % 7), 0, i < 7 ? 3 : 15);
            s.enemyDifficultySo = c.difficulties[EnemyType.EASY];
            // Each spawner is its own enemy parent, so spawned ghosts sit under the spawner.
            s.enemyParent = s.transform;
            s.deadVfx = Go("DeadVfx", s.transform).AddComponent<ParticleSystem>();
        }
    }

    /// <summary>An offering: interacting sends the wisp to the altar, where it shrinks and is gone; a lantern spins, a marker bobs.</summary>
    static void Shrine(Transform area)
    {
        var shrine = Go("Shrine", area);
        shrine.transform.localPosition = new Vector3(-10, 0, 10);
        // Adds a trigger sphere of radius 2 around the shrine.
        var range = shrine.AddComponent<SphereCollider>();
        range.isTrigger = true; range.radius = 2;
        var offer = shrine.AddComponent<BaseInteractableObj>();
        offer.objName = Str("Sesajen");
        var altar = Go("Altar", shrine.transform).transform;
        altar.localPosition = new Vector3(0, 1, 0);

        var lantern = Add<RotatingObject>("Lantern", shrine.transform);
        lantern.transform.localPosition = new Vector3(1, 1, 0);
        // The lantern spins about the y axis at speed 90.
        lantern.rotateTransform = lantern.transform; lantern.rotDirection = new Vector3(0, 1, 0); lantern.speedRot = 90;

        var wisp = Go("Wisp", shrine.transform);
        wisp.transform.localPosition = new Vector3(0, 2, 3);
        var spin = wisp.AddComponent<RotatingObject>();
        // The wisp gets a random speed between 1 and 2 and a random Y rotation between 90 and 180.
        spin.rotateTransform = wisp.transform; spin.useRandomSpeed = true; spin.speedRotRandom = new Vector2(1, 2);
        spin.randomRotation = true; spin.randomYRot = new Vector2(90, 180);
        var move = wisp.AddComponent<MoveToTargetUtility>();
        // The wisp counts as arriving once it is within 0.1 of the altar.
        move.target = altar; move.movementSpeed = 2; move.reachDistance = 0.1f;
        var shrink = wisp.AddComponent<ChangeSizeUtility>();
        shrink.speed = 2; shrink.targetScale = Vector3.zero;
        var gone = wisp.AddComponent<SelfDestroy>();
        // destroyOnStart is false, so the wisp survives until the chain below reaches DestroyGo.
        gone.destroyOnStart = false;
        // The chain runs in this order: interact → move to the altar → on arrival, shrink toward
        // zero scale → when the target scale is reached, destroy the wisp.
        Wire(offer.onInteract, move, "StartMove");
        Wire(move.onReachTarget, shrink, "DoChangeSize");
        Wire(shrink.onReachTarget, gone, "DestroyGo");

        var marker = Add<AnimPingPongLoop>("Marker", shrine.transform);
        marker.transform.localPosition = new Vector3(0, 3, 0);
        // The marker starts at height 3 and moves back and forth by a 0.5 offset on y.
        // transfromToMove is the component's own field name.
        marker.transfromToMove = marker.transform; marker.offsetPos = new Vector3(0, 0.5f, 0); marker.moveSpeed = 1;
    }

    /// <summary>A dukun shooting charms down the camp; the gate shows the player a scarecrow target for three seconds, once.</summary>
    static void Camp(Transform area)
    {
        var camp = Go("DukunCamp", area);
        camp.transform.localPosition = new Vector3(12, 0, -10);
        // Builds the charm prefab once: a 0.25-radius trigger sphere centred 1 up, moving forward
        // at speed 4 and dealing 5 damage to objects tagged "Enemy".
        var charm = Host.Asset(() =>
        {
            var j = Go("Jimat");
            var body = j.AddComponent<SphereCollider>();
            body.isTrigger = true; body.radius = 0.25f; body.center = new Vector3(0, 1, 0);
            // Unity only sends trigger events when a Rigidbody is involved; making it kinematic
            // keeps physics from moving the charm.
            j.AddComponent<Rigidbody>().isKinematic = true;
            j.AddComponent<ForwardMovement>().movementSpeed = 4;
            var hit = j.AddComponent<DamageObj>();
            hit.dmg = 5; hit.targetTags = new[] { "Enemy" };
            var life = j.AddComponent<SelfDestroy>();
            // The charm removes itself 1 second after DestroyGo, which a hit also calls.
            life.destroyDelay = 1;
            Wire(hit.onHitTarget, life, "DestroyGo", null);
            return j;
        });
        var dukun = Add<LoopActionUtility>("Dukun", camp.transform);
        dukun.transform.localPosition = new Vector3(0, 0, -2);
        // The first shot comes 0.5 to 1 second after start, then one every 1 to 1.5 seconds; each
        // action spawns a charm. actionTypel is the field's own name.
        dukun.startDelay = new Vector2(0.5f, 1); dukun.loopInterval = new Vector2(1, 1.5f); dukun.actionTypel = ActionType.SHOOT;
        var spawn = dukun.gameObject.AddComponent<SpawnObjUtility>();
        spawn.obj = charm;
        Wire(dukun.actionEvent, spawn, "SpawnObj", null);

        // The scarecrow starts inactive. Its "Enemy" tag matches the charms' targetTags, and Unity
        // throws if that tag is not defined in the project.
        var scarecrow = Go("Scarecrow", camp.transform, false);
        scarecrow.tag = "Enemy";
        // The hit box is a solid collider, not a trigger, for the charms' trigger spheres to meet.
        var hitBox = scarecrow.AddComponent<SphereCollider>();
        hitBox.center = new Vector3(0, 1, 0);
        var health = scarecrow.AddComponent<BaseHealth>();
        // With 100 health and 5 damage per charm, the scarecrow takes 20 hits.
        health.maxHealth = 100;
        health.hitVfxParticle = Go("HitVfx", scarecrow.transform).AddComponent<ParticleSystem>();
        health.hitEventSfxRef = EventReference.Find("event:/Enemy/Hit");
        health.deadEventSfxRef = EventReference.Find("event:/Enemy/Dead");
        var bar = Ui<BaseCanvasValueBar>("HpBar", Ui<Canvas>("Canvas", scarecrow.transform).transform);
        bar.barImage = bar.gameObject.AddComponent<UnityEngine.UI.Image>();
        bar.valueText = Text(bar.transform, "Value");
        // Each health change updates the HP bar.
        Wire(health.onChangeHealthFltFlt, bar, "UpdateBar");
        var stay = scarecrow.AddComponent<DelayUtility>();
        // The delay starts on every enable, so the scarecrow hides itself 3 seconds after it is
        // shown.
        stay.startOnEnable = true; stay.delay = 3;
        Wire(stay.eventCode, scarecrow, "SetActive", false);

        var gate = Go("Gate", camp.transform);
        gate.transform.localPosition = new Vector3(0, 0, 2);
        var box = gate.AddComponent<BoxCollider>();
        box.isTrigger = true; box.size = new Vector3(4, 4, 1);
        var trigger = gate.AddComponent<BaseTrigger>();
        // The gate reacts only to the "Player" tag, and only once, so the scarecrow is shown on
        // the first entry alone.
        trigger.tags.Add("Player"); trigger.triggerOnce = true;
        Wire(trigger.onTriggerEnter, scarecrow, "SetActive", true);
    }

    /// <summary>A graveyard laid out by its grid (3 x 2 tombstones, replacing the one left from the editor); its editor label is off in play.</summary>
    static void Graves(Transform area)
    {
        var graves = Add<GridController>("Graves", area);
        graves.transform.localPosition = new Vector3(-13, 0, -12);
        graves.gridPrefab = Host.Asset(() => Go("Nisan"));
        graves.gridParent = Go("Cells", graves.transform).transform;
        Go("Nisan", graves.gridParent);
        // The grid has 3 × 2 = 6 cells, spaced 1.5 apart on both axes.
        graves.gridXAmount = 3; graves.gridYAmount = 2; graves.posOffsetX = 1.5f; graves.posOffsetY = 1.5f;
        var label = Text(graves.transform, "Label", "Makam (grid 3x2)");
        // The label text component is disabled when play starts.
        graves.gameObject.AddComponent<DisableComponentOnStart>().componentsToDisable = new Behaviour[] { label };
    }
}
