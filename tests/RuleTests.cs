/*
 * Checks the rules under the player jobs one part at a time. These are the model's decay, clamping
 * and death, titles earned at boot, the feeding streak, reminder scheduling, the one-at-a-time
 * dialog and ticker queues, area bounds and the title master data. Most tests seed saved values or
 * timestamps through the Play helpers before start(). They then read the screen, the saves or the
 * singletons directly.
 */
using System.Collections.Generic;
using System.Linq;
using GrowPackage;
using Tack;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and branches the jobs rest on, by part.
/// </summary>
public class RuleTests : Play {

	/// <summary>
	/// Finds the live GrowModel in the scene so a test can read its param directly.
	/// </summary>
	static GrowModel model() { return Object.FindObjectOfType<GrowModel>(); }

	[Fact]
	public void model_decays_from_its_stamps_clamps_and_dies_at_zero_fullness() {
		// Fullness 80 stamped one day ago shows 60, a fall of 20 a day. Cleanliness 50 stamped
		// three days ago clamps at 0 rather than going negative, and the pet is not dead for it.
		// At 730 days the weight is 6000 kg and the scale 1.5000.
		bornDaysAgo(730);
		SaveWrapper.setFloat(GrowSaveKey.FULLNESS_VALUE, 80f);
		stamp(GrowSaveKey.FULLNESS_MODIFIED, 1);
		SaveWrapper.setFloat(GrowSaveKey.CLEANESS_VALUE, 50f);
		stamp(GrowSaveKey.CLEANESS_MODIFIED, 3);
		start();
		string s = screen();
		Assert.Contains("FullnessText: 60%", s);
		Assert.Contains("CleanessText: 0%", s);
		Assert.Contains("DaysText: 第731天", s);
		Assert.Contains("SizeText: 6000.0000kg", s);
		Assert.Contains("scale 1.5000", s);
		Assert.False(model().param.isDead);
		// Fullness 10 a day ago would fall to -10, so it clamps to 0 and the pet counts as dead
		// once the running game has had just over a second with the changed save.
		SaveWrapper.setFloat(GrowSaveKey.FULLNESS_VALUE, 10f);
		stamp(GrowSaveKey.FULLNESS_MODIFIED, 1);
		run("wait 1.1");
		Assert.Contains("FullnessText: 0%", screen());
		Assert.True(model().param.isDead);
	}

	[Fact]
	public void dead_pet_gets_no_boot_notices_nor_day_and_weight_titles() {
		// With fullness 0 the pet boots dead, so it gets no tickers and no day or weight titles,
		// though 60 days and 1500 kg would qualify. The second half clears the saves and boots a
		// pet of the same age alive. That pet earns days_30 and size_2000 but not days_100.
		bornDaysAgo(60);
		SaveWrapper.setFloat(GrowSaveKey.SIZE_VALUE, 1500f);
		SaveWrapper.setFloat(GrowSaveKey.FULLNESS_VALUE, 0f);
		start();
		Assert.DoesNotContain("TickerButton", screen());
		Assert.False(SaveWrapper.getBool(GrowSaveKey._DEGREE_ID_ + "days_7"));
		Assert.False(SaveWrapper.getBool(GrowSaveKey._DEGREE_ID_ + "size_2000"));

		Host.OpenPrefs(null);
		bornDaysAgo(60);
		start();
		Assert.True(SaveWrapper.getBool(GrowSaveKey._DEGREE_ID_ + "days_30"));
		Assert.True(SaveWrapper.getBool(GrowSaveKey._DEGREE_ID_ + "size_2000"));
		Assert.False(SaveWrapper.getBool(GrowSaveKey._DEGREE_ID_ + "days_100"));
	}

	[Fact]
	public void a_title_is_earned_once() {
		// Two captures give one title notice. After the 5.1 seconds a ticker lasts, no second
		// notice follows.
		start();
		run("tap CaptureButton", "tap CaptureButton");
		Assert.Contains("称号「摄影新手」已获得！", screen());
		run("wait 5.1");
		Assert.DoesNotContain("TickerButton", screen());
	}

	[Fact]
	public void feeding_streak_grows_by_the_next_day_and_starts_again_after_a_gap() {
		// Born 1.5 days ago, the pet is on day 2. The first meal starts a streak of 1 and earns
		// continue_1, and a second meal that day leaves the streak at 1. Setting the last feeding
		// day to 0 makes a gap, so the next meal drops the streak to 0 and stores day 2 as the
		// last feeding day.
		bornDaysAgo(1.5);
		start();
		run("tap FoodButton");
		Assert.Equal(1, SaveWrapper.getInt(GrowSaveKey.CONTINUE_FOOD_DAYS_COUNT));
		Assert.True(SaveWrapper.getBool(GrowSaveKey._DEGREE_ID_ + "continue_1"));
		run("tap FoodButton");
		Assert.Equal(1, SaveWrapper.getInt(GrowSaveKey.CONTINUE_FOOD_DAYS_COUNT));
		SaveWrapper.setInt(GrowSaveKey.LAST_FOOD_DAYS, 0);
		run("tap FoodButton");
		Assert.Equal(0, SaveWrapper.getInt(GrowSaveKey.CONTINUE_FOOD_DAYS_COUNT));
		Assert.Equal(2, SaveWrapper.getInt(GrowSaveKey.LAST_FOOD_DAYS));
	}

	[Fact]
	public void reminders_skip_the_levels_already_passed() {
		// Each call replaces the reminders set before it. From 30 fullness, 720 and 1440 minutes
		// are half a day and a full day at 20 points a day, reaching 20 and then 10. From 10
		// nothing is left to schedule.
		GrowPush.setGrowNotifications(new GrowModel.Param { fullness = 100f });
		GrowPush.setGrowNotifications(new GrowModel.Param { fullness = 30f });
		Assert.Equal(new[] { 720, 1440 }, LocalPushWrapper.scheduled.Select(n => n.minutes));
		GrowPush.setGrowNotifications(new GrowModel.Param { fullness = 10f });
		Assert.Empty(LocalPushWrapper.scheduled);
	}

	[Fact]
	public void dialogs_show_one_at_a_time_and_add_head_waits_for_the_one_on_screen() {
		// The boot intro is already on screen, so the dialog added at the head waits for it rather
		// than replacing it. After the intro, head shows before the tail added earlier, and No on
		// the SELECT dialog passes false to onClick.
		start();
		List<bool> answers = new List<bool>();
		GrowDialogManager.Dialog tail = GrowDialogManager.create();
		tail.message = "tail";
		tail.type = GrowDialogManager.TYPE.SELECT;
		tail.onClick = answers.Add;
		GrowDialogManager.Instance.addTail(tail);
		GrowDialogManager.Dialog head = GrowDialogManager.create();
		head.message = "head";
		GrowDialogManager.Instance.addHead(head);
		run("wait 1");
		string s = screen();
		Assert.Contains("首先请给它喂食看看", s);
		Assert.DoesNotContain("head", s);
		run("tap YesButton", "wait 1");
		Assert.Contains("MessageText: head", screen());
		run("tap YesButton", "wait 1");
		Assert.Contains("MessageText: tail", screen());
		run("tap NoButton", "wait 1");
		Assert.Equal(new[] { false }, answers);
		Assert.DoesNotContain("MessageText", screen());
	}

	[Fact]
	public void tickers_show_one_at_a_time_and_add_head_waits_for_the_one_on_screen() {
		start();
		// A ticker stays on screen about five seconds. First shows at once, then the ticker added
		// at the head jumps ahead of second.
		foreach (string m in new[] { "first", "second" }) {
			GrowTickerManager.Ticker t = GrowTickerManager.create();
			t.message = m;
			GrowTickerManager.Instance.addTail(t);
		}
		GrowTickerManager.Ticker head = GrowTickerManager.create();
		head.message = "head";
		GrowTickerManager.Instance.addHead(head);
		Assert.Contains("TickerButton(Clone)/Text: first", screen());
		run("wait 5.1");
		Assert.Contains("TickerButton(Clone)/Text: head", screen());
		run("wait 5");
		Assert.Contains("TickerButton(Clone)/Text: second", screen());
	}

	[Fact]
	public void area_points_and_clamping_stay_in_the_box_and_height_band() {
		start();
		GrowAreaManager area = GrowAreaManager.Instance;
		// Fifty random points all stay inside the box of ±5 on the ground. Clamping caps x and z
		// at the box edge and y to a band from -10 to 0.2. So (7, 1, -9) becomes (5, 0.2, -5), and
		// a y of -20 becomes -10.
		for (int i = 0; i < 50; i++) {
			Vector3 p = area.makeRandomPosition();
			Assert.InRange(p.x, -5f, 5f);
			Assert.InRange(p.z, -5f, 5f);
			Assert.Equal(0f, p.y);
		}
		GameObject o = new GameObject("probe");
		o.transform.position = new Vector3(7f, 1f, -9f);
		area.clampPosition(o);
		Assert.Equal("(5.00, 0.20, -5.00)", o.transform.position.ToString());
		o.transform.position = new Vector3(1f, -20f, 2f);
		area.clampPosition(o);
		Assert.Equal("(1.00, -10.00, 2.00)", o.transform.position.ToString());
	}

	[Fact]
	public void master_reads_each_type_and_value() {
		start();
		// Each title id maps to its type. size_2000 also carries the value 2000 and its title, and
		// an id with no entry gives null.
		GrowMasterService master = GrowMasterService.Instance;
		Assert.Equal(GrowMasterService.DegreeMaster.TYPE.FOOD, master.getDegreeMasterFromId("food_1").type);
		Assert.Equal(GrowMasterService.DegreeMaster.TYPE.CAPTURE, master.getDegreeMasterFromId("capture_1").type);
		Assert.Equal(GrowMasterService.DegreeMaster.TYPE.CONTINUE, master.getDegreeMasterFromId("continue_1").type);
		Assert.Equal(GrowMasterService.DegreeMaster.TYPE.DAYS, master.getDegreeMasterFromId("days_7").type);
		GrowMasterService.DegreeMaster size = master.getDegreeMasterFromId("size_2000");
		Assert.Equal(GrowMasterService.DegreeMaster.TYPE.SIZE, size.type);
		Assert.Equal(2000, size.value);
		Assert.Equal("小胖象", size.title);
		Assert.Null(master.getDegreeMasterFromId(""));
	}

}
