/*
 * Drives the always-visible status and command UI of the grow screen. Awake finds scene objects
 * under "Canvas" by fixed names, caches their Text and Transform references and the manager
 * objects, and subscribes to five notifications. Start then syncs the sound toggle, builds the
 * degree list and draws the status once. Later, notifications redraw the status texts, grey out
 * buttons while the animal is in certain states, and reveal the app and review buttons. Button
 * clicks all go through onClickButton by object name, and watch mode chains tweens and delayed
 * coroutines to slide the panels off-screen and back.
 */
using UnityEngine;
using UnityEngine.UI;
using Tack;
using TackAD;

namespace GrowPackage
{
	//
	// 名称，日数など必ず表示する情報のUIを得る。
	//
	public class GrowUIManager : MonoBehaviour
	{
		GrowAppManager appManager;
		GrowModel growModel;
		GrowFoodManager foodManager;
		AnimalBaseController animalController;

		Transform statusView;
		Transform commandButtons;
		Transform degreeView;

		Text nameTextUI;
		Text daysTextUI;
		Text sizeTextUI;
		Text fullnessTextUI;
		Text cleanessTextUI;
		Text degreeTextUI;

		Transform appButton;
		Transform foodButton;
		Transform watchButton;
		Transform escButton;
		Transform reviewButton;
		Transform nameInputView;

		GrowUIToggle soundToggle;

		GameObject joyStick;

		void Awake()
		{
			// Every lookup below uses a fixed child name; if an object is renamed in the scene,
			// the lookup yields null and the next FindChild or GetComponent call throws.
			Transform canvas = GameObject.Find("Canvas").transform;

			statusView = canvas.FindChild("StatusView");
			commandButtons = canvas.FindChild("CommandButtons");
			degreeView = canvas.FindChild("DegreeView");

			Transform valueTexts = statusView.FindChild("ValueTexts");
			Transform nameText = valueTexts.FindChild("NameText");
			Transform daysText = valueTexts.FindChild("DaysText");
			Transform sizeText = valueTexts.FindChild("SizeText");
			Transform fullnessText = valueTexts.FindChild("FullnessText");
			Transform cleanessText = valueTexts.FindChild("CleanessText");
			Transform degreeText = valueTexts.FindChild("DegreeText");

			// These are looked up once here, so the objects must already exist in the scene when
			// Awake runs.
			appManager = FindObjectOfType<GrowAppManager>();
			growModel = FindObjectOfType<GrowModel>();
			foodManager = FindObjectOfType<GrowFoodManager>();
			animalController = FindObjectOfType<AnimalBaseController>();

			nameTextUI = nameText.GetComponent<Text>();
			daysTextUI = daysText.GetComponent<Text>();
			sizeTextUI = sizeText.GetComponent<Text>();
			fullnessTextUI = fullnessText.GetComponent<Text>();
			cleanessTextUI = cleanessText.GetComponent<Text>();
			degreeTextUI = degreeText.GetComponent<Text>();

			appButton = commandButtons.FindChild("AppButton");
			foodButton = commandButtons.FindChild("FoodButton");
			watchButton = commandButtons.FindChild("WatchButton");
			escButton = canvas.FindChild("EscButton");
			reviewButton = commandButtons.FindChild("ReviewButton");
			soundToggle = statusView.FindChild("SoundButton").GetComponent<GrowUIToggle>();
			nameInputView = canvas.FindChild("NameInputView");


			// Both start hidden; onServerSwitchModel is the only place in this class that turns
			// them back on.
			appButton.gameObject.SetActive(false);
			reviewButton.gameObject.SetActive(false);

			if (SaveWrapper.getBool(GrowSaveKey.REVIEW)) {
				reviewButton.gameObject.SetActive(false);
			}

			// The Image inside this rig is enabled on entering watch mode and disabled on leaving
			// it.
			joyStick = GameObject.Find("MobileSingleStickControlRig");

			// Each notification name matches a handler method of this class with the same name.
			NotificationCenter.DefaultCenter.AddObserver(this, "onChangeGrowModel");
			NotificationCenter.DefaultCenter.AddObserver(this, "onChangeAnimalState");
			NotificationCenter.DefaultCenter.AddObserver(this, "onChangeGrowSetting");
			NotificationCenter.DefaultCenter.AddObserver(this, "onChangeDegree");
			NotificationCenter.DefaultCenter.AddObserver(this, "onServerSwitchModel");
		}

		void Start()
		{
			// The toggle shows "on" when sound is not muted, so the mute flag is inverted.
			soundToggle.setIsOn(!GrowSettingManager.Instance.isMute());
			_initDegreeView();
			_render();
		}

		public void onClickButton(GameObject button)
		{
			// Dispatch is by the clicked GameObject's name, so scene buttons must use exactly
			// these names; any other name does nothing.
			switch (button.name) {
				case "FoodButton":
					{
						foodManager.createFood();

						AudioService.Instance.PlaySe("button");

						break;
					}
				case "CleanButton":
					{
						growModel.attachCleaness(100);

						AudioService.Instance.PlaySe("button");

						break;
					}
				case "AppButton":
					{
						AudioService.Instance.PlaySe("button");

						Application.OpenURL("http://games.example/zt/teshu_21.html");

						break;
					}
				case "ZoomButton":
					{
						FindObjectOfType<GrowFollowCamera>().zoomToggle();

						break;
					}
				case "NameButton":
					{
						nameInputView.gameObject.SetActive(true);

						// The field is prefilled with the current name, so pressing Yes without
						// editing keeps the same name.
						string name = growModel.param.name;

						nameInputView.FindChild("InputField").GetComponent<InputField>().text = name;

						AudioService.Instance.PlaySe("button");

						break;
					}
				case "WatchButton":
					{
						_watch(true);

						AudioService.Instance.PlaySe("button");

						break;
					}
				case "EscButton":
					{
						_watch(false);

						AudioService.Instance.PlaySe("button");

						// The interstitial comes 0.5 s after leaving watch mode starts, while the
						// panels are sliding back in.
						StartCoroutine(_wait(0.5f, () => {
							ADService.Instance.showInterstitial();
						}));

						break;
					}
				case "SoundButton":
					{
						GrowSettingManager.Instance.setIsMute(!GrowSettingManager.Instance.isMute());

						break;
					}
				case "CaptureButton":
					{
						ScreenShotService.Instance.Take((path) => {
							// The callback gets the saved image path; the count is stored before
							// onTakeCapture is posted, so observers read the new value.
							int count = SaveWrapper.getInt(GrowSaveKey.CAPTURE_COUNT);
							count += 1;
							SaveWrapper.setInt(GrowSaveKey.CAPTURE_COUNT, count);

							NotificationCenter.DefaultCenter.PostNotification(this, "onTakeCapture");

							ShareWrapper.share(GrowDefine.SHARE_MESSAGE, GrowDefine.SHARE_URL, path);
						});

						break;
					}
				case "DegreeButton":
					{
						degreeView.gameObject.SetActive(true);

						break;
					}
				case "DegreeViewCloseButton":
					{
						degreeView.gameObject.SetActive(false);

						StartCoroutine(_wait(0.5f, () => {
							ADService.Instance.showInterstitial();
						}));

						break;
					}
				case "ReviewButton":
					{
						GrowDialogManager.Dialog d = GrowDialogManager.create();
						d.message = "请您在应用商店里评价一下！（不用实际评价，点一下“OK”就可以了）";
						d.type = GrowDialogManager.TYPE.SELECT;
						// The callback runs with true on confirm. Saving REVIEW first keeps the
						// button hidden on later runs, because onServerSwitchModel checks that
						// key.
						d.onClick = (res) => {
							if (res) {
								SaveWrapper.setBool(GrowSaveKey.REVIEW, true);

								reviewButton.gameObject.SetActive(false);

								Application.OpenURL(GrowDefine.STORE_URL);

								// The thank-you dialog appears 5 s after the store opens and uses
								// addHead, not addTail like the other dialogs here.
								StartCoroutine(_wait(5f, () => {
									GrowDialogManager.Dialog da = GrowDialogManager.create();
									da.message = "感谢您的评价！作为奖励，现在能喂食香蕉了！";
									da.type = GrowDialogManager.TYPE.SINGLE;
									GrowDialogManager.Instance.addHead(da);
								}));
							}
						};
						GrowDialogManager.Instance.addTail(d);

						AudioService.Instance.PlaySe("button");

						break;
					}
				case "ResetButton":
					{
						GrowDialogManager.Dialog d = GrowDialogManager.create();
						d.message = "确定要重置包括称号在内的所有数据吗？";
						d.type = GrowDialogManager.TYPE.SELECT;
						d.onClick = (res) => {
							if (res) {
								// This clears every saved key, including the degree setting and
								// the review flag, before the app reloads.
								SaveWrapper.deleteAll();

								appManager.reload();
							}
						};
						GrowDialogManager.Instance.addTail(d);

						AudioService.Instance.PlaySe("button");

						break;
					}
			}
		}

		public void onClickNameInputView(GameObject button)
		{
			switch (button.name) {
				case "YesButton":
					{
						string text = nameInputView.FindChild("InputField").GetComponent<InputField>().text;
						
						// The input text is passed on as typed, including an empty string.
						growModel.changeName(text);

						nameInputView.gameObject.SetActive(false);

						break;
					}
				case "NoButton":
					{
						nameInputView.gameObject.SetActive(false);

						break;
					}
			}
		}

		void _render()
		{
			GrowModel.Param param = growModel.param;

			nameTextUI.text = param.name;

			daysTextUI.text = "第" + param.days + "天";

			// The size is shown with four decimals, for example 1.23456 becomes "1.2346" plus the
			// unit.
			sizeTextUI.text = param.size.ToString("F4") + GrowDefine.SIZE_UNIT;

			// floatToInt rounds up, so 99.2 shows "100%" and 0.01 shows "1%".
			fullnessTextUI.text = floatToInt(param.fullness) + "%";

			cleanessTextUI.text = floatToInt(param.cleaness) + "%";

			// An unset or unknown degree id makes dm null, and the title is then left blank.
			string degree_id = SaveWrapper.getString(GrowSaveKey.DEGREE_SETTING);

			GrowMasterService.DegreeMaster dm = GrowMasterService.Instance.getDegreeMasterFromId(degree_id);

			degreeTextUI.text = dm == null ? string.Empty : dm.title;

		}

		/// <summary>
		/// s is a full type name including any namespace, so only a state type with no namespace
		/// named exactly EatState or TrumpetState disables the buttons. Disabling the Button
		/// component blocks clicks, and half alpha shows that state.
		/// </summary>
		void _buttonRender(string s) {

			if (s == "EatState" || s == "TrumpetState") {
				foodButton.GetComponent<Button>().enabled = false;
				foodButton.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
				watchButton.GetComponent<Button>().enabled = false;
				watchButton.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
				return;
			} 
			foodButton.GetComponent<Button>().enabled = true;
			foodButton.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
			watchButton.GetComponent<Button>().enabled = true;
			watchButton.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
		}

		void _initDegreeView()
		{
			var list = GrowMasterService.Instance.getDegreeMasterList();

			Transform contents = degreeView.FindChild("ScrollView/Container");

			GameObject degreeNode = Resources.Load<GameObject>("UIs/DegreeNode");

			// One node is made per master entry, and nothing is cleared first; Start is the only
			// caller.
			foreach (var dm in list) {
				var go = Instantiate(degreeNode);

				go.GetComponent<GrowDegreeNode>().init(dm);

				// worldPositionStays false makes each node take its place from the container's
				// layout.
				go.transform.SetParent(contents, false);
			}
		}

		void _watch(bool on)
		{
			if (on) {
				// Going out, the command buttons slide first and the status view 0.2 s later.
				// After another 0.5 s, the tween length, both are deactivated, the Esc button and
				// joystick image appear, and onStartWatchMode is posted.
				_tweenPosition(commandButtons);

				StartCoroutine(_wait(0.2f, () => {
					_tweenPosition(statusView);

					StartCoroutine(_wait(0.5f, () => {
						commandButtons.gameObject.SetActive(false);
						statusView.gameObject.SetActive(false);
						escButton.gameObject.SetActive(true);
						joyStick.transform.GetComponentInChildren<Image>().enabled = true;
						NotificationCenter.DefaultCenter.PostNotification(this, "onStartWatchMode");
					}));
				}));
			} else {
				// Coming back, the panels are reactivated first so their tweens are visible, then
				// they slide in the reverse order: status view first, command buttons 0.2 s later.
				commandButtons.gameObject.SetActive(true);
				statusView.gameObject.SetActive(true);
				escButton.gameObject.SetActive(false);
				joyStick.transform.GetComponentInChildren<Image>().enabled = false;

				_tweenPosition(statusView, true);

				StartCoroutine(_wait(0.2f, () => {
					_tweenPosition(commandButtons, true);
				}));
			}
		}

		/// <summary>
		/// Slides t along x between 0 and 640 while keeping its current y; is_back swaps the two
		/// ends. Reset is called before the endpoints are set so each run starts from "from".
		/// </summary>
		void _tweenPosition(Transform t, bool is_back = false)
		{
			float ani_time = 0.5f;
			Vector2 p = t.GetComponent<RectTransform>().localPosition;

			uTools.uTweenPosition tween = t.GetComponent<uTools.uTweenPosition>();
			tween.Reset();
			tween.from.x = 0;
			tween.from.y = p.y;
			tween.to.x = 640;
			tween.to.y = p.y;
			if (is_back) {
				tween.from.x = 640;
				tween.to.x = 0;
			}
			tween.duration = ani_time;
			tween.easeType = uTools.EaseType.easeInOutBack;
			tween.Play();
		}

		int floatToInt(float f) {
			return Mathf.CeilToInt(f);
		}

		void onChangeGrowModel(NotificationCenter.Notification n)
		{
			_render();
		}

		void onChangeAnimalState(NotificationCenter.Notification n) {
			// The notification's data must hold a "state" entry; its runtime type name chooses the
			// button look.
			string name = n.data ["state"].GetType().FullName;
			_buttonRender(name);
		}

		void onChangeGrowSetting(NotificationCenter.Notification n)
		{
			soundToggle.setIsOn(!GrowSettingManager.Instance.isMute());
		}

		void onChangeDegree()
		{
			Transform contents = degreeView.FindChild("ScrollView/Container");
			// Iterating a Transform visits only its direct children, and each must carry a
			// GrowDegreeNode.
			foreach (Transform t in contents) {
				t.GetComponent<GrowDegreeNode>().render();
			}

			_render();
		}

		void onServerSwitchModel()
		{
			// The app button shows whenever the server flag is true. The review button also needs
			// days above 5, for example day 6, and no saved REVIEW flag.
			bool flag = ServerSwitchModel.Instance.data["has_reviewed"].AsBool;

			if (flag) {
				appButton.gameObject.SetActive(true);

				if (growModel.param.days > 5 && !SaveWrapper.getBool(GrowSaveKey.REVIEW)) {
					reviewButton.gameObject.SetActive(true);
				}
			}
		}
		// ウエイト処理
		System.Collections.IEnumerator _wait( float time, System.Action callback )
		{
			// Waits in scaled time, then runs the callback once; the coroutine belongs to this
			// component.
			yield return new WaitForSeconds(time);
			callback();
		}
			
	}
}
