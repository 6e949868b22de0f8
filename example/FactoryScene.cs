/*
 * Builds the carried-item templates once per new game, then the whole factory level each time that
 * level loads. NewGame resets the engine and makes the part, raw-material, widget and garbage
 * templates while no level is building. They therefore stay outside Engine.scene, where lookups,
 * raycasts and frame updates never reach them. NewGame then registers BuildFactory under
 * LevelName. BuildFactory runs only when the engine loads that level and reads the templates from
 * the static fields, so NewGame must come first. Small helpers place each object at a world
 * position along x and give it its tag, layer and colliders; every component added during the
 * build waits for Awake until the whole level exists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>
/// Builds the factory in code: the objects the scripts look up by name, tag, layer and child name,
/// with the fields they read. Every station stands on its own x, facing the player's approach
/// from -z, so a look reaches only what it is aimed at.
/// </summary>
public static class FactoryScene
{
    /// <summary>
    /// Key under which NewGame registers BuildFactory; loading a level by this name removes the
    /// root objects not kept on load and runs BuildFactory at the end of that frame.
    /// </summary>
    public const string LevelName = "Factory";

    /// <summary>
    /// parts and rawMaterials hold one template per number: index k-1 holds number k, and
    /// BuildPartMaker reads them by that index, so they must exist before the level builds.
    /// </summary>
    static GameObject[] parts;
    static GameObject[] rawMaterials;
    /// <summary>
    /// Templates handed to the conveyer and the chute in BuildFactory; like the arrays, they never
    /// enter the scene themselves.
    /// </summary>
    static GameObject widget;
    static GameObject garbage;
    static GameObject incorrectPartsGarbage;

    /// <summary>
    /// Both name arrays are indexed by k-1 for k from 1 to 4; a k outside that range throws
    /// IndexOutOfRangeException in Part or RawMaterial.
    /// </summary>
    static readonly string[] partNames = { "Cog", "Spring", "Lever", "Chip" };
    static readonly string[] rawMaterialNames = { "Iron", "Steel", "Plastic", "Silicon" };

    /// <summary>
    /// Starts clean: builds the prefabs, kept out of the scene, and registers the level.
    /// </summary>
    public static void NewGame()
    {
        // Reset empties the scene, the level table and every layer name but Default, so layer
        // numbers restart and are handed out in first-use order: Parts becomes 1, RawMaterials 2,
        // Widgets 3 and Garbage 4.
        Engine.Reset();
        parts = new GameObject[4];
        rawMaterials = new GameObject[4];
        // No level is building here, so these objects never enter Engine.scene and no Awake is
        // sent to their scripts.
        for (int k = 1; k <= 4; k++)
        {
            parts[k - 1] = Part(k);
            rawMaterials[k - 1] = RawMaterial(k, 0f);
        }
        widget = Piece("Widget", "Widget", "Widgets", 0f);
        WidgetScript widgetScript = widget.AddComponent<WidgetScript>();
        widgetScript.widgetName = "Widget";
        widgetScript.widgetNumber = 1;
        garbage = Garbage("Garbage", "Scrap");
        incorrectPartsGarbage = Garbage("IncorrectPartsGarbage", "Botched widget");
        // Only records the builder; nothing of the factory exists until the engine loads this
        // level, and registering again under the same name replaces the earlier builder.
        Engine.RegisterLevel(LevelName, BuildFactory);
    }

    static void BuildFactory()
    {
        // Find sees the new level's objects at once, since objects made during a build enter the
        // scene immediately. On a reload GAME_MANAGER is found only if its root was kept from
        // removal; otherwise the reload removed it and a new one is built, so this path never adds
        // a second.
        if (!GameObject.Find("GAME_MANAGER"))
        {
            BuildGameManager();
        }

        Make("FactoryManager", null, 0f).AddComponent<FactoryManagerScript>();
        BuildScreen();
        BuildPlayer();

        // The three shift buttons stand 2 apart at x 0, 2 and 4; with 0.5-wide boxes that leaves
        // 1.5 of empty space between neighbours. Button returns the script, so
        // currentInteractionString is set directly.
        Button<ClockInButtonScript>("ClockInButton", 0f).currentInteractionString = "Clock in to start the shift";
        Button<ClockOutButtonScript>("ClockOutButton", 2f).currentInteractionString = "Clock out and end the shift";
        Button<ExitGameButton>("ExitGameButton", 4f).currentInteractionString = "Exit the game";

        // Machines at x 10, 20, 30 and 40; each uses x to x+8, so machine 4 ends at 48, well
        // before the widget maker at 60.
        for (int k = 1; k <= 4; k++)
        {
            BuildPartMaker(k, 10f * k);
        }

        GameObject widgetMaker = Make("WidgetMaker", null, 60f);
        // Built as a root, then moved under WidgetMaker; the parent setter keeps the world
        // position, so the button stays at x 60 beside its maker.
        Button<MakeWidgetButtonScript>("MakeWidgetButton", 60f).transform.parent = widgetMaker.transform;
        // The tray lies just below and behind the slots: x 63, y -0.5, z 1.
        Make("PartsTray", widgetMaker.transform, 63f, -0.5f, 1f);
        for (int k = 1; k <= 4; k++)
        {
            // Slot k stands at x 61+k (62 to 65), one apart with 0.4-wide boxes; partRequired = k
            // matches the partNumber k that Part gives part k.
            GameObject slot = Make("PartSlot" + k, widgetMaker.transform, 61f + k);
            Solid(slot, "PartSlot", "PartSlots", 0.4f);
            slot.AddComponent<PartsSlotScript>().partRequired = k;
        }

        // The button model is a separate root at x 70, not a child of WidgetMaker.
        GameObject buttonModel = Make("MakeWidgetButtonModel", null, 70f);
        buttonModel.AddComponent<Animation>();
        buttonModel.AddComponent<MakeWidgetButtonModelScript>();

        Make("WidgetSpawnLocation", null, 80f);
        // Trigger returns the SphereCollider itself, so its radius is set in the same line; radius
        // 1 at x 80 covers x 79 to 81.
        Trigger(Make("WidgetSphereCollider", null, 80f).AddComponent<SphereCollider>()).radius = 1f;
        // The belt ends where its items leave the sphere, so a look at the conveyer sees them there.
        WidgetConveyerSystemScript conveyer = Make("WidgetConveyerSystem", null, 78.8f).AddComponent<WidgetConveyerSystemScript>();
        // With the layer numbers NewGame set, Widgets is 3 and Garbage 4, so the mask is 8 | 16 =
        // 24.
        conveyer.widgetAndGarbageMask = Mask("Widgets") | Mask("Garbage");
        conveyer.widgetObject = widget;
        conveyer.incorrectPartsGarbageObject = incorrectPartsGarbage;

        Make("GarbageSpawnLocation", null, 90f);
        GameObject garbageDetector = Make("GarbageDetector", null, 90f);
        // The detector's 0.5 trigger shares x 90 with GarbageSpawnLocation, while the chute stands
        // 3 behind on z.
        Trigger(garbageDetector.AddComponent<SphereCollider>()).radius = 0.5f;
        garbageDetector.AddComponent<GarbageDetectorScript>().garbageMask = Mask("Garbage");
        // The chute gets the plain garbage template; incorrectPartsGarbage goes to the conveyer
        // instead.
        Make("GarbageChute", null, 90f, 0f, 3f).AddComponent<GarbageChuteScript>().garbageObject = garbage;
        Alarm<GarbageAlarm>("GarbageAlarm", null, 92f);

        GameObject shippingTray = Make("ShippingTray", null, 100f);
        // Nine slots at x 101 to 109, each a 0.4 box tagged WidgetShippingSlot on layer
        // WidgetShippingSlots.
        for (int k = 1; k <= 9; k++)
        {
            GameObject slot = Make("WidgetShippingSlot" + k, shippingTray.transform, 100f + k);
            Solid(slot, "WidgetShippingSlot", "WidgetShippingSlots", 0.4f);
            slot.AddComponent<WidgetShippingSlotScript>();
        }
        // ShippingDoor has no components; it only marks a place 3 back on z at x 98.
        Make("ShippingDoor", null, 98f, 0f, 3f);
        shippingTray.AddComponent<ShippingTrayScript>();
        // ShipWidgetsButton at x 112 stays a root, apart from the tray.
        Button<ShipWidgetsButtonScript>("ShipWidgetsButton", 112f);

        GameObject incinerator = Make("Incinerator", null, 120f);
        // The BoxCollider keeps its default size of 1, so the incinerator's trigger spans x 119.5
        // to 120.5.
        Trigger(incinerator.AddComponent<BoxCollider>());
        incinerator.AddComponent<AudioSource>();
        for (int i = 1; i <= 3; i++)
        {
            // Flames at x 119.7, 120.0 and 120.3 (0.3 apart, y -0.3), each tagged Flame and given
            // a Renderer.
            GameObject flame = Make("Flame" + i, incinerator.transform, 119.7f + 0.3f * (i - 1), -0.3f);
            flame.tag = "Flame";
            flame.AddComponent<Renderer>();
        }
        // Two lights at x 119.8 and 120.2, 0.5 up, straddle the middle flame.
        Make("FlameLight1", incinerator.transform, 119.8f, 0.5f).AddComponent<Light>();
        Make("FlameLight2", incinerator.transform, 120.2f, 0.5f).AddComponent<Light>();
        incinerator.AddComponent<IncineratorScript>();
        incinerator.AddComponent<IncineratorEffectScript>();
    }

    /// <summary>
    /// Builds the report card as a UI tree under GAME_MANAGER: heading labels get fixed text, value
    /// labels start empty, and ReportCardScript goes on the card itself, above all its labels.
    /// </summary>
    static void BuildGameManager()
    {
        GameObject gameManager = Make("GAME_MANAGER", null, 0f);
        gameManager.AddComponent<GameRoundManagerScript>();

        Transform reportCard = UI("ReportCard", gameManager.transform).transform;
        UI("ReportCardBackground", reportCard).AddComponent<Image>();
        UI("ReportCardCorrections", reportCard).AddComponent<Image>();
        Label("ReportShiftNumberHeading", reportCard, "Shift");
        Label("ReportShiftNumber", reportCard, "");
        Label("ShiftTimeHeading", reportCard, "Time on the clock");
        Label("ShiftTime", reportCard, "");
        Label("ReportSummaryHeading", reportCard, "Summary");
        Label("ReportSummary", reportCard, "");
        Label("WidgetsShippedCount", reportCard, "");
        Label("GarbageCount", reportCard, "");
        Label("PartMakersOnCount", reportCard, "");
        Label("WastedPartsCount", reportCard, "");
        Label("PartialShipmentCount", reportCard, "");
        Label("OverallShiftRating", reportCard, "Overall shift rating");
        Label("ShiftLetterGrade", reportCard, "");
        Label("YouDied", reportCard, "You died");
        Label("CloseInstructions", reportCard, "Press Tab to close");
        reportCard.gameObject.AddComponent<ReportCardScript>();
    }

    static void BuildScreen()
    {
        // The scoreboard and the interaction label are roots; the scoreboard's value labels start
        // at 0 and 00:00:00.
        GameObject scoreboard = UI("Scoreboard", null);
        Label("CurrentLevel", scoreboard.transform, "0");
        Label("WidgetCount", scoreboard.transform, "0");
        Label("WidgetsShipped", scoreboard.transform, "0");
        Label("ShiftTimeValue", scoreboard.transform, "00:00:00");
        scoreboard.AddComponent<ScoreboardScript>();

        // LevelFader is a plain object holding a UI image child and two blank sprites named Black
        // and Red.
        GameObject levelFader = Make("LevelFader", null, 0f);
        UI("LevelFadeImage", levelFader.transform).AddComponent<Image>();
        LevelFaderScript fader = levelFader.AddComponent<LevelFaderScript>();
        fader.fadeImageBlack = Blank("Black");
        fader.fadeImageRed = Blank("Red");

        // The reticle image starts disabled; the worker's two reticle sprites are made in
        // BuildPlayer.
        UI("Reticle", null).AddComponent<Image>().enabled = false;
        Label("InteractionLabel", null, "");
    }

    static void BuildPlayer()
    {
        // The player starts at (-10, 0, -5): left of the first station at x 0 and 5 in front of
        // the stations' z 0 line.
        GameObject player = Make("PlayerController", null, -10f, 0f, -5f);
        // A 0.5 by 1.8 by 0.5 box gives the player a body that the engine's trigger and overlap
        // checks can find.
        player.AddComponent<BoxCollider>().size = new Vector3(0.5f, 1.8f, 0.5f);
        player.AddComponent<MouseLook>();
        player.AddComponent<FirstPersonController>();

        GameObject playerCamera = Make("PlayerCamera", player.transform, -10f, 0f, -5f);
        // Tagged MainCamera so Camera.main returns this camera.
        playerCamera.tag = "MainCamera";
        playerCamera.AddComponent<Camera>();
        // Make takes world positions: the hold point sits 0.4 right, 0.4 down and 0.6 ahead of the
        // camera, the throw point 1.2 ahead.
        Make("HeldObjectPosition", playerCamera.transform, -9.6f, -0.4f, -4.4f);
        Make("ThrowObjectPosition", playerCamera.transform, -10f, 0f, -3.8f);

        WorkerScript worker = player.AddComponent<WorkerScript>();
        // Each mask is 1 shifted by the layer's number; PartSlots is first named here, so on the
        // first build it takes number 5, mask 32.
        worker.partsMask = Mask("Parts");
        worker.partsSlotMask = Mask("PartSlots");
        worker.widgetMask = Mask("Widgets");
        worker.widgetShippingMask = Mask("WidgetShippingSlots");
        worker.factoryButtonMask = Mask("FactoryButtons");
        worker.garbageMask = Mask("Garbage");
        worker.rawMaterialsMask = Mask("RawMaterials");
        worker.rawMaterialSlotMask = Mask("RawMaterialSlots");
        worker.reticleInactive = Blank("ReticleInactive");
        worker.reticleActive = Blank("ReticleActive");
    }

    /// <summary>
    /// Machine k makes part k from raw material k; its button, slot, spawn point and alarm stand
    /// side by side, with a few loose pieces of its material beside them.
    /// </summary>
    static void BuildPartMaker(int k, float x)
    {
        // For k = 2, x = 20: power button at 20, material slot and eater at 22, part spawn at 24,
        // alarm at 26 and loose material at 28.
        GameObject partMaker = Make("PartMaker" + k, null, x);
        partMaker.tag = "PartMaker";
        partMaker.AddComponent<AudioSource>();

        GameObject powerButton = Make("PowerButton", partMaker.transform, x);
        powerButton.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        Make("buttonLightMesh", powerButton.transform, x, 0.5f).AddComponent<Renderer>();
        Make("buttonLightSource", powerButton.transform, x, 0.5f).AddComponent<Light>();
        PartsMachinePowerButtonScript power = powerButton.AddComponent<PartsMachinePowerButtonScript>();
        // Four separate Materials, one per light state of the button.
        power.lightOffMaterial = new Material();
        power.lightOnMaterial = new Material();
        power.lightTurningOnMaterial = new Material();
        power.lightTurningOffMaterial = new Material();

        GameObject materialSlot = Make("RawMaterialSlot", partMaker.transform, x + 2f);
        // The slot's layer is the one whose bit BuildPlayer puts in the worker's
        // rawMaterialSlotMask.
        materialSlot.layer = LayerMask.NameToLayer("RawMaterialSlots");
        materialSlot.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        materialSlot.AddComponent<AudioSource>();
        materialSlot.AddComponent<RawMaterialSlotScript>();
        GameObject eater = Make("RawMaterialEater", partMaker.transform, x + 2f);
        // The eater's 0.6 trigger box is larger than the 0.5 slot at the same centre, so anything
        // overlapping the slot's box also overlaps the eater.
        Trigger(eater.AddComponent<BoxCollider>()).size = new Vector3(0.6f, 0.6f, 0.6f);
        eater.AddComponent<RawMaterialEaterScript>();

        Make("PartSpawnLocation", partMaker.transform, x + 4f);
        Alarm<PartMachineLoadMaterialAlarm>("PartsMachineLoadMaterialAlarm", partMaker.transform, x + 6f);

        PartMakerScript maker = partMaker.AddComponent<PartMakerScript>();
        // The maker gets the templates for part k and raw material k, not scene objects.
        maker.thePartIMake = parts[k - 1];
        maker.theMaterialINeed = rawMaterials[k - 1];

        // Four loose materials are made at the same point, x+8; made during the build, they enter
        // the scene, unlike the templates.
        for (int i = 0; i < 4; i++)
        {
            RawMaterial(k, x + 8f);
        }
    }

    /// <summary>
    /// new() is needed because AddComponent requires it; the box is 0.5 on each side, and no layer
    /// is set, so the button keeps layer 0.
    /// </summary>
    static T Button<T>(string name, float x) where T : FactoryButtonScript, new()
    {
        GameObject button = Make(name, null, x);
        button.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        button.AddComponent<Animation>();
        button.AddComponent<AudioSource>();
        return button.AddComponent<T>();
    }

    /// <summary>
    /// Alarms stand 2 up; the light source sits 0.2 above the mesh and starts disabled.
    /// </summary>
    static void Alarm<T>(string name, Transform parent, float x) where T : MonoBehaviour, new()
    {
        GameObject alarm = Make(name, parent, x, 2f);
        alarm.AddComponent<AudioSource>();
        Make("alarmLightMesh", alarm.transform, x, 2f).AddComponent<Renderer>();
        Make("alarmLightSource", alarm.transform, x, 2.2f).AddComponent<Light>().enabled = false;
        alarm.AddComponent<T>();
    }

    static GameObject Part(int k)
    {
        GameObject part = Piece("Part" + k, "Part", "Parts", 0f);
        PartScript partScript = part.AddComponent<PartScript>();
        partScript.partNumber = k;
        partScript.partName = partNames[k - 1];
        return part;
    }

    static GameObject RawMaterial(int k, float x)
    {
        // Raw materials keep the default Untagged tag; only their layer, RawMaterials, sets them
        // apart.
        GameObject rawMaterial = Piece("RawMaterial" + k, "Untagged", "RawMaterials", x);
        RawMaterialsScript rawMaterialsScript = rawMaterial.AddComponent<RawMaterialsScript>();
        rawMaterialsScript.rawMaterialName = rawMaterialNames[k - 1];
        rawMaterialsScript.rawMaterialNumber = k;
        return rawMaterial;
    }

    static GameObject Garbage(string name, string garbageName)
    {
        GameObject piece = Piece(name, "Garbage", "Garbage", 0f);
        piece.AddComponent<GarbageScript>().garbageName = garbageName;
        return piece;
    }

    /// <summary>
    /// Something the player can carry: a small box with a rigidbody and a renderer.
    /// </summary>
    static GameObject Piece(string name, string tag, string layer, float x)
    {
        GameObject piece = Make(name, null, x);
        // Every carried piece is a 0.3 box, smaller than the 0.4 slots and 0.5 buttons.
        Solid(piece, tag, layer, 0.3f);
        piece.AddComponent<Rigidbody>();
        return piece;
    }

    static void Solid(GameObject go, string tag, string layer, float size)
    {
        go.tag = tag;
        // NameToLayer here adds a name it hasn't seen, so the first use of a layer name fixes its
        // number.
        go.layer = LayerMask.NameToLayer(layer);
        go.AddComponent<BoxCollider>().size = new Vector3(size, size, size);
        go.AddComponent<Renderer>();
    }

    static T Trigger<T>(T collider) where T : Collider
    {
        // Returns the same collider with its own type, so a call can set radius or size in one
        // expression.
        collider.isTrigger = true;
        return collider;
    }

    static GameObject Make(string name, Transform parent, float x, float y = 0f, float z = 0f)
    {
        GameObject go = new GameObject(name);
        // Parent is set before the position, and both setters work in world space, so x, y and z
        // are world coordinates even for children.
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    static GameObject UI(string name, Transform parent)
    {
        // UI objects get a RectTransform and no position, so they sit at their parent's position,
        // the origin for roots.
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.parent = parent;
        return go;
    }

    static void Label(string name, Transform parent, string text)
    {
        UI(name, parent).AddComponent<Text>().text = text;
    }

    static int Mask(string layer)
    {
        // For a layer numbered n the mask is 1 << n; Parts, number 1 after NewGame, gives 2.
        return 1 << LayerMask.NameToLayer(layer);
    }

    /// <summary>
    /// Art is not part of the scripts: every sprite is a blank placeholder.
    /// </summary>
    static Sprite Blank(string name)
    {
        Sprite sprite = new Sprite();
        sprite.name = name;
        return sprite;
    }
}
