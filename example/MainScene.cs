/*
 * Builds the "Main" scene by hand. It registers the food and UI prefabs and takes them out of the
 * scene, then builds the Canvas UI, the stick rig, the area, the elephant, the camera and the
 * Managers object. Buttons get click listeners that call GrowUIManager, which is created last;
 * each listener reads it only when a click happens. The ui, text and button helpers make
 * RectTransform objects parented without keeping world position, so every UI child starts at local
 * zero.
 */
using System;
using GrowPackage;
using UnityEngine;
using UnityEngine.UI;
using uTools;

/// <summary>
/// Builds the scene "Main" as the editor would have saved it: the objects the scripts look up by
/// name, the buttons wired to their handlers, the prefabs, the camera, the elephant and the managers.
/// </summary>
public static class MainScene {

	public static void build() {
		GrowUIManager manager = null;
		// The lambdas capture the variable, not its current null value, so clicks reach the
		// manager assigned at the end of build.
		Action<GameObject> click = o => manager.onClickButton(o);
		Action<GameObject> nameClick = o => manager.onClickNameInputView(o);

		// Registered with no path: out of the scene and not loadable through Resources.Load,
		// reached only through GrowFoodManager's arrays below.
		GameObject apple = Host.RegisterPrefab(null, food("Apple"));
		GameObject banana = Host.RegisterPrefab(null, food("Banana"));
		// These paths are what Resources.Load<GameObject> looks up in Host.prefabs.
		Host.RegisterPrefab("UIs/DialogView", dialogView());
		Host.RegisterPrefab("UIs/TickerButton", tickerButton());
		Host.RegisterPrefab("UIs/DegreeNode", degreeNode());

		// Canvas is a root; Game.onScreen starts from its children, so the path of a widget starts
		// at names like "StatusView".
		Transform canvas = ui("Canvas", null).transform;
		GameObject status = ui("StatusView", canvas);
		status.AddComponent<uTweenPosition>();
		Transform values = ui("ValueTexts", status.transform).transform;
		foreach (string n in new[] { "NameText", "DaysText", "SizeText", "FullnessText", "CleanessText", "DegreeText" }) {
			text(n, values);
		}
		// SoundButton gets both the shared click handler and a GrowUIToggle; the sprites are named
		// so that Look can print which one is showing.
		GrowUIToggle sound = button("SoundButton", status.transform, click).gameObject.AddComponent<GrowUIToggle>();
		sound.onSprite = new Sprite { name = "sound_on" };
		sound.offSprite = new Sprite { name = "sound_off" };
		button("NameButton", status.transform, click);
		button("ResetButton", status.transform, click);

		GameObject commands = ui("CommandButtons", canvas);
		commands.AddComponent<uTweenPosition>();
		foreach (string n in new[] { "FoodButton", "CleanButton", "WatchButton", "DegreeButton", "AppButton", "ReviewButton" }) {
			button(n, commands.transform, click);
		}
		button("ZoomButton", canvas, click);
		button("CaptureButton", canvas, click);
		// Starts inactive, so onScreen skips it and taps on it report "not on screen".
		button("EscButton", canvas, click).gameObject.SetActive(false);

		GameObject degreeView = ui("DegreeView", canvas);
		ui("Container", ui("ScrollView", degreeView.transform).transform);
		button("DegreeViewCloseButton", degreeView.transform, click);
		// Deactivated after its children are built; the children keep their own active flag, and
		// the whole view shows again once it is set active.
		degreeView.SetActive(false);

		GameObject nameView = ui("NameInputView", canvas);
		ui("InputField", nameView.transform).AddComponent<InputField>();
		button("YesButton", nameView.transform, nameClick);
		button("NoButton", nameView.transform, nameClick);
		nameView.SetActive(false);

		// A root outside the Canvas, so it never appears in onScreen; Game.Wait reads its disabled
		// Image to decide whether stick input counts.
		GameObject rig = new GameObject("MobileSingleStickControlRig");
		ui("MobileJoystick", rig.transform).AddComponent<Image>().enabled = false;

		GameObject area = new GameObject("AreaSizeSupporter") { tag = "AreaSizeSupporter" };
		// Scale 10 × 1 × 10; this object is found by its tag, set in the initializer.
		area.transform.localScale = new Vector3(10f, 1f, 10f);

		GameObject elephant = new GameObject("Elephant") { tag = "Player" };
		elephant.AddComponent<AnimalBaseController>();
		elephant.AddComponent<GrowScaler>();

		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.transform.position = new Vector3(0f, 3f, -5f);
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioListener>();
		camera.AddComponent<GrowAudioListenerControl>();
		GrowFollowCamera follow = camera.AddComponent<GrowFollowCamera>();
		// The follow camera is given its own position of (0, 3, -8) and minZ -5, apart from the
		// camera's start at (0, 3, -5).
		follow.position = new Vector3(0f, 3f, -8f);
		follow.minZ = -5f;

		// Host wakes and steps components in the order they were added, so this list also sets the
		// order of Awake, Start and Update among the managers.
		GameObject managers = new GameObject("Managers");
		managers.AddComponent<GrowMasterService>();
		managers.AddComponent<GrowSettingManager>();
		managers.AddComponent<GrowModel>();
		managers.AddComponent<GrowAreaManager>();
		GrowFoodManager foods = managers.AddComponent<GrowFoodManager>();
		foods.foodPrefabs = new[] { apple };
		foods.rewardFoodPrefabs = new[] { banana };
		managers.AddComponent<GrowDialogManager>();
		managers.AddComponent<GrowTickerManager>();
		managers.AddComponent<GrowDegreeManager>();
		managers.AddComponent<GrowNoticeManager>();
		managers.AddComponent<GrowTutorialManager>();
		managers.AddComponent<Tack.ServerSwitchModel>();
		managers.AddComponent<GrowAppManager>();
		// Assigned last, after every listener above has captured the variable.
		manager = managers.AddComponent<GrowUIManager>();
	}

	static GameObject food(string name) {
		GameObject o = new GameObject(name);
		o.AddComponent<Rigidbody>();
		return o;
	}

	static GameObject dialogView() {
		GameObject view = ui("DialogView", null);
		view.AddComponent<Image>().enabled = false;
		Transform container = ui("Container", view.transform).transform;
		// Scaled to zero on x and y, so onScreen hides the message and buttons until something
		// scales the Container up.
		container.localScale = new Vector3(0f, 0f, 1f);
		container.gameObject.AddComponent<uTweenScale>();
		text("MessageText", ui("MessageFrame", container).transform);
		Transform single = ui("SingleButtons", container).transform;
		// The prefab buttons get no listener here; a null onClick adds none.
		text("Text", button("YesButton", single, null).transform);
		Transform select = ui("SelectButtons", container).transform;
		text("Text", button("YesButton", select, null).transform);
		text("Text", button("NoButton", select, null).transform);
		return view;
	}

	static GameObject tickerButton() {
		GameObject ticker = ui("TickerButton", null);
		ticker.GetComponent<RectTransform>().sizeDelta = new Vector2(400f, 80f);
		ticker.AddComponent<Image>();
		ticker.AddComponent<Button>();
		ticker.AddComponent<uTweenPosition>();
		ui("Icon", ticker.transform).AddComponent<Image>();
		text("Text", ticker.transform);
		// The prefab is inactive, and Host.clone copies the active flag, so each copy also starts
		// hidden.
		ticker.SetActive(false);
		return ticker;
	}

	static GameObject degreeNode() {
		GameObject o = ui("DegreeNode", null);
		GrowDegreeNode node = o.AddComponent<GrowDegreeNode>();
		text("Title", o.transform);
		text("Description", o.transform);
		Button toggle = button("Toggle", o.transform, null);
		// The listener targets a component inside the prefab; Host.clone points such delegates at
		// the matching component of each copy.
		toggle.onClick.AddListener(node.onClickToggle);
		GameObject check = ui("Check", toggle.transform);
		check.AddComponent<Image>();
		check.SetActive(false);
		return o;
	}

	static GameObject ui(string name, Transform parent) {
		GameObject o = new GameObject(name);
		// Added straight after construction so the RectTransform replaces the plain Transform
		// before any SetParent, which AddComponent requires.
		o.AddComponent<RectTransform>();
		if (parent != null) {
			// worldPositionStays false keeps localPosition at zero under the parent.
			o.transform.SetParent(parent, false);
		}
		return o;
	}

	static Text text(string name, Transform parent) {
		return ui(name, parent).AddComponent<Text>();
	}

	static Button button(string name, Transform parent, Action<GameObject> onClick) {
		GameObject o = ui(name, parent);
		o.AddComponent<Image>();
		Button b = o.AddComponent<Button>();
		if (onClick != null) {
			// Captures o, so the handler receives the clicked object itself.
			b.onClick.AddListener(() => onClick(o));
		}
		return b;
	}

}
