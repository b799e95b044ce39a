/*
 * Drives the whole game through the Play base, as a player would. Each test starts from fresh
 * saves and may back-date or seed saved values before start(). It then sends tap, type, wait and
 * stick commands and checks the printed screen, the saved values, the scheduled reminders and the
 * printed service calls. A tap of YesButton followed by wait 1 closes the boot intro dialog before
 * the real action begins. The other waits are sized so that timed tickers, dialogs and ads have
 * come due.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GrowPackage;
using Tack;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each thing the player does, played as a player would.
/// </summary>
public class JobTests : Play {

	[Fact]
	public void status_view_shows_a_new_pet() {
		// A fresh save with no start time gives the default name, day 1, 1500 kg, 50% fullness and
		// 90% cleanliness.
		start();
		string s = screen();
		Assert.Contains("NameText: 你的象儿子", s);
		Assert.Contains("DaysText: 第1天", s);
		Assert.Contains("SizeText: 1500.0000kg", s);
		Assert.Contains("FullnessText: 50%", s);
		Assert.Contains("CleanessText: 90%", s);
	}

	[Fact]
	public void status_is_rebuilt_from_the_start_time_and_the_elephant_grows() {
		// A pet born 73 days ago counts as day 74, since the first day is day 1. Its weight of
		// 2400 kg is read with a small tolerance and pairs with a model scale of 0.7000, against
		// 1500 kg for a new pet.
		bornDaysAgo(73);
		start();
		string s = screen();
		Assert.Contains("DaysText: 第74天", s);
		Assert.InRange(float.Parse(Regex.Match(s, @"SizeText: ([\d.]+)kg").Groups[1].Value), 2399.9f, 2400.1f);
		Assert.Contains("scale 0.7000", s);
		// Moving the start time while the game runs checks that the day count is recomputed: after
		// just over a second the screen shows day 2 without a restart.
		bornDaysAgo(1);
		run("wait 1.1");
		Assert.Contains("DaysText: 第2天", screen());
	}

	[Fact]
	public void boot_shows_the_intro_first_then_weight_and_hunger_tickers() {
		start();
		Assert.Contains("首先请给它喂食看看", screen());
		// The first boot shows the intro. The second start, on saves left two days ago at 1500 kg
		// and 40% fullness, shows the 24.6 kg gain as a ticker instead, then the hunger ticker
		// within six seconds.
		bornDaysAgo(2);
		SaveWrapper.setFloat(GrowSaveKey.SIZE_VALUE, 1500f);
		SaveWrapper.setFloat(GrowSaveKey.FULLNESS_VALUE, 40f);
		start();
		string s = screen();
		Assert.Contains("比上次见它时重了24.6", s);
		Assert.DoesNotContain("首先请给它喂食看看", s);
		waitFor("它肚子好像饿扁了。", 6f);
	}

	[Fact]
	public void feeding_fills_the_elephant_and_runs_the_meal_tutorials() {
		start();
		// Yes and a one-second wait close the intro so the food tap reaches its button. The tap
		// plays the button sound, counts one meal and spawns an apple.
		run("tap YesButton", "wait 1", "tap FoodButton");
		Assert.Contains("sound: button", printed.ToString());
		Assert.Equal(1, SaveWrapper.getInt(GrowSaveKey.FOOD_COUNT));
		Assert.Contains("Apple(Clone) at", screen());
		// While the apple is being eaten, both the food button and the walk button are turned off.
		string eating = waitFor("[button off] FoodButton");
		Assert.Contains("[button off] WatchButton", eating);
		string s = waitFor("这大个子吃了我们仍给它的水果呢");
		Assert.Contains("FullnessText: 100%", s);
		Assert.DoesNotContain("Apple", s);
		// No interstitial ad appears yet. It is expected only after the happiness ticker has shown
		// and a further 5.1 seconds have passed.
		Assert.DoesNotContain("interstitial ad", printed.ToString());
		waitFor("它似乎因为吃饱了而变得很高兴！", 6f);
		run("wait 5.1");
		Assert.Contains("interstitial ad", printed.ToString());

		// A second meal on a full belly brings up a dialog. Reminders are scheduled only when the
		// follow-up dialog is answered Yes, three of them. The walk suggestion appears between 2.5
		// and 3.5 seconds after that.
		run("tap YesButton", "wait 1", "tap FoodButton");
		waitFor("大象的肚子变得鼓鼓地了");
		run("tap YesButton", "wait 1");
		Assert.Empty(LocalPushWrapper.scheduled);
		run("tap YesButton");
		Assert.Equal(3, LocalPushWrapper.scheduled.Count);
		run("wait 2.5");
		Assert.DoesNotContain("不妨再陪它一起散散步吧", screen());
		run("wait 1");
		Assert.Contains("不妨再陪它一起散散步吧", screen());
	}

	[Fact]
	public void cleaning_makes_it_spotless() {
		start();
		run("tap CleanButton");
		Assert.Contains("CleanessText: 100%", screen());
	}

	[Fact]
	public void renaming_saves_the_typed_name_and_no_keeps_it() {
		start();
		run("tap NameButton");
		// The input opens holding the current name. Yes saves the typed name and closes the view.
		// No also closes it but drops the typed text, so the first name stays both on screen and
		// in the save.
		Assert.Equal("你的象儿子", GameObject.Find("InputField").GetComponent<InputField>().text);
		run("type Dumbo", "tap NameInputView/YesButton");
		Assert.Null(GameObject.Find("NameInputView"));
		run("tap NameButton", "type Jumbo", "tap NameInputView/NoButton", "wait 1.1");
		Assert.Null(GameObject.Find("NameInputView"));
		Assert.Contains("NameText: Dumbo", screen());
		Assert.Equal("Dumbo", SaveWrapper.getString(GrowSaveKey.NAME));
	}

	[Fact]
	public void zoom_doubles_the_camera_offset_and_back() {
		start();
		GrowFollowCamera camera = Object.FindObjectOfType<GrowFollowCamera>();
		// The follow camera's z offset starts at -8 in this scene. One tap doubles it to -16 and a
		// second tap returns it.
		run("tap ZoomButton");
		Assert.Equal(-16f, camera.position.z);
		run("tap ZoomButton");
		Assert.Equal(-8f, camera.position.z);
	}

	[Fact]
	public void walk_mode_gives_the_stick_and_esc_brings_the_views_back() {
		start();
		// The stick image is fetched before walk mode so its enabled flag can be checked both on
		// and off. Entering walk mode hides the status view and the food button, and shows the Esc
		// button and a walk-mode dialog.
		Image stick = GameObject.Find("MobileSingleStickControlRig").transform.GetComponentInChildren<Image>();
		run("tap YesButton", "wait 1", "tap WatchButton", "wait 1");
		string s = screen();
		Assert.DoesNotContain("StatusView", s);
		Assert.DoesNotContain("FoodButton", s);
		Assert.Contains("[button] EscButton", s);
		Assert.Contains("在散步模式下您能够自己控制大象的行走", s);
		Assert.True(stick.enabled);
		// Pushing right for five seconds leaves the elephant at x 5.00, the box edge that
		// clampPosition holds in RuleTests, and the camera follows past x 3. Esc restores the
		// views and hides the stick, and an ad shows only after a further 0.6 seconds.
		run("tap YesButton", "stick 1 0", "wait 5");
		s = screen();
		Assert.Contains("elephant at (5.00, 0.00,", s);
		Assert.True(float.Parse(Regex.Match(s, @"camera at \(([\d.]+),").Groups[1].Value) > 3f);
		run("stick 0 0", "tap EscButton");
		s = screen();
		Assert.Contains("[button] FoodButton", s);
		Assert.Contains("StatusView/ValueTexts/NameText", s);
		Assert.DoesNotContain("EscButton", s);
		Assert.False(stick.enabled);
		Assert.DoesNotContain("interstitial ad", printed.ToString());
		run("wait 0.6");
		Assert.Contains("interstitial ad", printed.ToString());
	}

	[Fact]
	public void sound_button_mutes_and_unmutes() {
		start();
		// Muting is saved and turns the audio listener off, and while muted a tapped button prints
		// no sound. Unmuting restores both.
		run("tap SoundButton");
		Assert.True(SaveWrapper.getBool(GrowSaveKey._SOUND_MUTE_SETTING));
		Assert.False(Object.FindObjectOfType<AudioListener>().enabled);
		Assert.Contains("[button] SoundButton sound_off", screen());
		run("tap CleanButton");
		Assert.DoesNotContain("sound:", printed.ToString());
		run("tap SoundButton", "tap CleanButton");
		Assert.Contains("sound: button", printed.ToString());
		Assert.True(Object.FindObjectOfType<AudioListener>().enabled);
		Assert.Contains("[button] SoundButton sound_on", screen());
	}

	[Fact]
	public void capture_counts_earns_a_title_and_shares_the_picture() {
		start();
		run("tap CaptureButton");
		Assert.Equal(1, SaveWrapper.getInt(GrowSaveKey.CAPTURE_COUNT));
		// The share line carries the path of a png capture, which must exist on disk. A single
		// capture already earns the photography title.
		Match shared = Regex.Match(printed.ToString(), @"share: 大象养成中。 https://share.example/app (\S+\.png)");
		Assert.True(File.Exists(shared.Groups[1].Value));
		Assert.Contains("称号「摄影新手」已获得！", screen());
	}

	[Fact]
	public void earned_title_is_listed_chosen_and_cleared() {
		start();
		// The first meal earns a title. In the title list an earned node shows its name and
		// description, while an unearned node shows ???. The second toggle's tap is checked
		// against the saved title setting. The first toggle sets the shown title and a second tap
		// clears it, and closing the list brings an ad after 0.6 seconds.
		run("tap YesButton", "wait 1", "tap FoodButton");
		Assert.Contains("称号「初次喂食」已获得！", screen());
		run("tap DegreeButton");
		string s = screen();
		Assert.Contains("DegreeNode(Clone)/Title: 初次喂食", s);
		Assert.Contains("DegreeNode(Clone)/Description: (第一次给它喂食)", s);
		Assert.Contains("DegreeNode(Clone)/Title: ???", s);
		run("tap Toggle 2");
		Assert.Equal("", SaveWrapper.getString(GrowSaveKey.DEGREE_SETTING));
		run("tap Toggle");
		Assert.Contains("DegreeText: 初次喂食", screen());
		run("tap Toggle");
		Assert.DoesNotContain("DegreeText: 初次喂食", screen());
		run("tap DegreeViewCloseButton", "wait 0.6");
		Assert.Contains("interstitial ad", printed.ToString());
	}

	[Fact]
	public void rating_from_day_six_opens_the_store_and_unlocks_bananas() {
		// The review button shows from day six. No keeps the button and opens nothing. Yes opens
		// the store page, removes the button and unlocks bananas. One food tap need not give a
		// banana, so the loop taps thirty times before checking the screen for one.
		bornDaysAgo(6);
		start();
		run("tap YesButton", "wait 1", "tap ReviewButton", "wait 1", "tap NoButton", "wait 1");
		Assert.Contains("[button] ReviewButton", screen());
		Assert.DoesNotContain("open url", printed.ToString());
		run("tap ReviewButton", "wait 1", "tap YesButton");
		Assert.Contains("open url: https://play.google.com/store/apps/details?id=YOUR_ANDROID_APP_ID", printed.ToString());
		Assert.DoesNotContain("ReviewButton", screen());
		waitFor("感谢您的评价！作为奖励，现在能喂食香蕉了！", 6f);
		for (int i = 0; i < 30; i++) {
			run("tap FoodButton");
		}
		Assert.Contains("Banana(Clone) at", screen());
	}

	[Fact]
	public void app_button_opens_the_games_page() {
		start();
		// A new pet has no review button, so only the app button is tapped.
		Assert.DoesNotContain("ReviewButton", screen());
		run("tap AppButton");
		Assert.Contains("open url: http://games.example/zt/teshu_21.html", printed.ToString());
	}

	[Fact]
	public void reset_asks_and_starts_a_new_pet() {
		bornDaysAgo(3);
		SaveWrapper.setString(GrowSaveKey.NAME, "Dumbo");
		start();
		// No on the reset dialog keeps the saved name. Yes brings back the default name, day 1 and
		// the intro dialog.
		run("tap YesButton", "wait 1", "tap ResetButton", "wait 1", "tap NoButton", "wait 1");
		Assert.Contains("NameText: Dumbo", screen());
		run("tap ResetButton", "wait 1", "tap YesButton", "wait 1");
		string s = screen();
		Assert.Contains("NameText: 你的象儿子", s);
		Assert.Contains("DaysText: 第1天", s);
		Assert.Contains("首先请给它喂食看看", s);
	}

	[Fact]
	public void model_reset_keeps_the_mute_and_reminders_follow_fullness() {
		SaveWrapper.setBool(GrowSaveKey._SOUND_MUTE_SETTING, true);
		start();
		// reset() empties the start time and the tutorial flag but keeps the mute setting saved
		// before it. The reminder minutes for a full elephant match a fall of 20 fullness points a
		// day. From 100, fullness reaches 50 after 2.5 days (3600), 20 after 4 days (5760) and 10
		// after 4.5 days (6480).
		Object.FindObjectOfType<GrowModel>().reset();
		Assert.Equal("", SaveWrapper.getString(GrowSaveKey.START_TIME));
		Assert.Equal("", SaveWrapper.getString(GrowSaveKey.TUTO_FIRST_DESC));
		Assert.True(SaveWrapper.getBool(GrowSaveKey._SOUND_MUTE_SETTING));
		GrowPush.setGrowNotifications(new GrowModel.Param { fullness = 100f });
		Assert.Equal(new[] { 3600, 5760, 6480 }, LocalPushWrapper.scheduled.Select(n => n.minutes));
	}

}
