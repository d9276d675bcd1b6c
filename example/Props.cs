/*
 * Builds the game scene's recurring objects in code and returns the main component of each.
 * Interactable makes a root with a Rigidbody, plus separate children for its 2D touch collider,
 * surface collider and between-interactables collider and trigger. Character builds on an
 * interactable of size 1.2. To it, Character adds an animations component chosen by type, animator
 * states, face parts, pivots and one touch detector and receiver pair per body part. Receiver puts
 * a trigger box and a script together on one object on ReceiverLayer, and Seat builds on Receiver.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenraNia;
using static SceneBuilder;

/// <summary>The game scene's recurring objects as its prefabs hold them: interactables, characters and receivers.</summary>
public static class Props
{
    /// <summary>
    /// Every object made by Receiver is put on this layer, including each character's four
    /// body-part receivers and every seat.
    /// </summary>
    public const int ReceiverLayer = 13;

    /// <summary>A draggable item: View, Rigidbody, a 2D touch collider carrying the drag and drop, its surface and
    /// between-interactables colliders, each on its own child.</summary>
    public static Interactable Interactable(string name, Transform parent, Vector3 position, float size = 0.6f)
    {
        GameObject go = Obj(name, parent);
        go.transform.position = position;
        // The Rigidbody goes on before the Interactable so the GetComponent call below finds it.
        go.AddComponent<Rigidbody>();
        Interactable item = go.AddComponent<Interactable>();
        item.View = Obj("View", go.transform);
        item.Rigidbody = go.GetComponent<Rigidbody>();
        BoxCollider2D touch = Add<BoxCollider2D>("Touch", go.transform);
        touch.size = new Vector2(size, size);
        item.TouchCollider = touch;
        // The drag and drop script lives on the touch child, not on the item's object, so it is
        // given the item directly.
        touch.gameObject.AddComponent<InteractableDragAndDrop>().Interactable = item;
        item.SurfaceCollider = Box("Surface", go.transform, size, false);
        // The solid between-interactables box is 90% of the size while its trigger keeps the full
        // size: for 0.6 the box is 0.54, so the trigger reaches 0.03 past each face; a character's
        // 1.2 gives 1.08.
        item.BetweenInteractablesCollider = Box("Between", go.transform, size * 0.9f, false);
        item.BetweenInteractablesCollider.enabled = true;
        BoxCollider trigger = Box("BetweenTrigger", go.transform, size, true);
        item.BetweenInteractablesTrigger = trigger.gameObject.AddComponent<BetweenInteractablesTrigger>();
        return item;
    }

    static BoxCollider Box(string name, Transform parent, float size, bool trigger)
    {
        BoxCollider box = Add<BoxCollider>(name, parent);
        // Vector3.one times size gives a cube, e.g. 0.6 gives 0.6 on every axis.
        box.size = Vector3.one * size;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>A receiver zone: a trigger box on the receivers' layer with the receiving script beside it.</summary>
    public static T Receiver<T>(string name, Transform parent, Vector3 position, Vector3 size) where T : Component
    {
        GameObject go = Obj(name, parent);
        go.transform.position = position;
        go.layer = ReceiverLayer;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = true;
        // T is added beside the box, so T's GetComponent<BoxCollider> reaches it, which the
        // body-part loop in Character relies on.
        return go.AddComponent<T>();
    }

    /// <summary>A family member: an interactable with Character, its animations, face, pivots, four touch detectors
    /// (ReleaseWearable) and four receivers (CharacterReceiver).</summary>
    public static Character Character(string name, CharacterType type, Transform parent, Vector3 position)
    {
        Interactable item = Interactable(name, parent, position, 1.2f);
        GameObject go = item.gameObject;
        Character character = go.AddComponent<Character>();
        character.CharacterType = type;
        // Baby and Cat are matched by equality first; any other type with a bit of Any_Adult set
        // counts as Adult and the rest as Kid. The kind string both picks the animations component
        // and prefixes the animator state names.
        string kind = type == CharacterType.Baby ? "Baby" : type == CharacterType.Cat ? "Cat" : (type & CharacterType.Any_Adult) != 0 ? "Adult" : "Kid";
        CharacterAnimationsBase animations = kind == "Adult" ? go.AddComponent<AdultAnimations>() : kind == "Kid" ? go.AddComponent<KidAnimations>()
            : kind == "Baby" ? (CharacterAnimationsBase)go.AddComponent<BabyAnimations>() : go.AddComponent<CatAnimations>();
        // The Animator sits on the View child, not on the root that holds Character and the
        // animations component.
        Animator animator = item.View.AddComponent<Animator>();
        // Each kind gets seven states named kind plus state, such as "Kid Surprise"; Surprise and
        // Wearing are 1-second one-shot states, and the other five loop over 2 seconds.
        foreach (string state in new[] { "Idle", "Walking", "Idle Sit", "Sleeping", "Eating", "Surprise", "Wearing" })
            animator.AddState(kind + " " + state, state == "Surprise" || state == "Wearing" ? 1f : 2f, state != "Surprise" && state != "Wearing");
        Transform face = Obj("Face", item.View.transform, 0f, 0.9f).transform;
        animations.Mouth = Obj("Mouth", face);
        animations.EyesNormal = Obj("EyesNormal", face);
        animations.EyesSurprise = Obj("EyesSurprise", face);
        animations.EyesSmile = Obj("EyesSmile", face);
        foreach (GameObject part in new[] { animations.Mouth, animations.EyesSurprise, animations.EyesSmile }) part.SetActive(false);  // the open eyes show
        character.HeadPivot = Obj("HeadPivot", item.View.transform, 0f, 1f).transform;
        character.LeftHandPivot = Obj("LeftHandPivot", item.View.transform, -0.4f, 0.5f).transform;
        character.RightHandPivot = Obj("RightHandPivot", item.View.transform, 0.4f, 0.5f).transform;
        character.BodyPivot = Obj("BodyPivot", item.View.transform, 0f, 0.5f).transform;
        character.mouthPivot = Obj("MouthPivot", face).transform;
        // parts and offsets are parallel, index i pairing a body part with its offset, and the
        // assignments after the loop read indexes 0 to 3 in this order, so all three must change
        // together.
        var parts = new[] { CharacterBodyPart.HEAD, CharacterBodyPart.LEFTARM, CharacterBodyPart.RIGHTARM, CharacterBodyPart.BODY };
        var offsets = new[] { new Vector3(0f, 1f), new Vector3(-0.45f, 0.5f), new Vector3(0.45f, 0.5f), new Vector3(0f, 0.3f) };
        var detectors = new BoxCollider2D[4];
        var receivers = new BoxCollider[4];
        for (int i = 0; i < 4; i++)
        {
            detectors[i] = Add<BoxCollider2D>(parts[i] + "Detector", go.transform, offsets[i].x, offsets[i].y, -0.2f);
            detectors[i].size = new Vector2(0.4f, 0.4f);
            ReleaseWearable release = detectors[i].gameObject.AddComponent<ReleaseWearable>();
            release.Character = character;
            release.BodyPart = parts[i];
            // The receiver's position is the build position plus the offset: a character built at
            // (2, 0, 0) gets its head receiver at (2, 1, 0); as a child of the character it then
            // follows it.
            CharacterReceiver receiver = Receiver<CharacterReceiver>(parts[i] + "Receiver", go.transform, position + offsets[i], Vector3.one * 0.45f);
            receiver.ReceiverCharacter = character;
            receiver.ReceiverBodyPart = parts[i];
            // This is the BoxCollider that Receiver added on the same object as the
            // CharacterReceiver.
            receivers[i] = receiver.GetComponent<BoxCollider>();
        }
        character.HeadTouchDetector = detectors[0];
        character.LeftHandTouchDetector = detectors[1];
        character.RightHandTouchDetector = detectors[2];
        character.BodyTouchDetector = detectors[3];
        character.HeadReceiver = receivers[0];
        character.LeftArmReceiver = receivers[1];
        character.RightArmReceiver = receivers[2];
        character.BodyReceiver = receivers[3];
        character.WetParticles = Obj("WetParticles", go.transform);
        character.WetParticles.AddComponent<ParticleSystem>();
        // Once activated, the particle system starts playing on enable, since playOnAwake defaults
        // to true.
        character.WetParticles.SetActive(false);
        return character;
    }

    /// <summary>A seat, bed or toilet: a CaptureCharacter receiver and the touch detector that releases its occupant.</summary>
    public static CaptureCharacter Seat(string name, Transform parent, Vector3 position)
    {
        // Seats use a 1.2 cube receiver, the size of a character's interactable.
        CaptureCharacter seat = Receiver<CaptureCharacter>(name, parent, position, new Vector3(1.2f, 1.2f, 1.2f));
        seat.ParentAnchorWhenCaptured = Obj("Anchor", seat.transform).transform;
        BoxCollider2D detector = Add<BoxCollider2D>("TouchDetector", seat.transform, 0f, 0.5f, -0.3f);
        detector.size = new Vector2(1f, 1.2f);
        // The touch detector starts disabled, so it takes no touches until something enables it.
        detector.enabled = false;
        detector.gameObject.AddComponent<CaptureCharacterTouch>().CaptureCharacter = seat;
        seat.TouchDetector = detector;
        return seat;
    }
}
