/*
 * Awards titles when tracked counters reach thresholds from the master list. It reacts to
 * notifications for a model change, food creation and a capture; each handler filters the list by
 * type and passes the matching counter to one shared check. Feeding also keeps a streak of
 * consecutive days in saved data. Each title is awarded only once, tracked by a saved flag per id.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Tack;

namespace GrowPackage {
	public class GrowDegreeManager : MonoBehaviour {

		GrowModel growModel;
		List<GrowMasterService.DegreeMaster> degreeMasterList;

		void Awake() {
			growModel = FindObjectOfType<GrowModel>();
			// Takes a copy of the list at wake, so later changes to the service's list are not
			// seen.
			degreeMasterList = SingletonMonoBehaviour<GrowMasterService>.Instance.getDegreeMasterList();
			NotificationCenter.DefaultCenter.AddObserver( this, "onChangeGrowModel" );
			NotificationCenter.DefaultCenter.AddObserver( this, "onCreateFood" );
			NotificationCenter.DefaultCenter.AddObserver( this, "onTakeCapture" );
		}

		void onChangeGrowModel() {

			// A dead animal earns no day or size titles.
			if ( growModel.param.isDead ) {
				return;
			}

			List<GrowMasterService.DegreeMaster> dayList = degreeMasterList.Where(
				d => d.type == GrowMasterService.DegreeMaster.TYPE.DAYS ).ToList();
			List<GrowMasterService.DegreeMaster> sizeList = degreeMasterList.Where(
				d => d.type == GrowMasterService.DegreeMaster.TYPE.SIZE ).ToList();

			foreach ( GrowMasterService.DegreeMaster m in dayList ) {
				_check( m, growModel.param.days );
			}

			foreach ( GrowMasterService.DegreeMaster m in sizeList ) {
				// Size is truncated, so 1999.9 counts as 1999 against a threshold of 2000.
				_check( m, (int)growModel.param.size );
			}

		}

		void onCreateFood() {

			int foodCount = SaveWrapper.getInt(GrowSaveKey.FOOD_COUNT);
			List<GrowMasterService.DegreeMaster> list = degreeMasterList.Where(
				d => d.type == GrowMasterService.DegreeMaster.TYPE.FOOD ).ToList();
			foreach ( GrowMasterService.DegreeMaster m in list ) {
				_check( m, foodCount );
			}

			int days = growModel.param.days;
			// The last feeding day defaults to 1 when it was never saved. If the last feed was on
			// day 4, feeding on day 5 gives a difference of 1 and extends the streak. A second
			// feed on day 5 gives 0 and changes nothing. Feeding on day 7 gives 2, resets the
			// count to 0 and makes day 7 the new last day.
			int lastFoodDays = SaveWrapper.getInt( GrowSaveKey.LAST_FOOD_DAYS, 1 );
			
			if ( days - lastFoodDays == 1 ) {	// つづいてる
				int continueDays = SaveWrapper.getInt( GrowSaveKey.CONTINUE_FOOD_DAYS_COUNT );
				continueDays++;
				SaveWrapper.setInt( GrowSaveKey.CONTINUE_FOOD_DAYS_COUNT, continueDays );
				SaveWrapper.setInt( GrowSaveKey.LAST_FOOD_DAYS, days );
				
				List<GrowMasterService.DegreeMaster> continueList = degreeMasterList.Where(
					d => d.type == GrowMasterService.DegreeMaster.TYPE.CONTINUE ).ToList();
				foreach ( GrowMasterService.DegreeMaster m in continueList ) {

					_check( m, continueDays );

				}
				
				
			} else if ( days - lastFoodDays > 1 ) {	// つづいてない
				SaveWrapper.setInt( GrowSaveKey.CONTINUE_FOOD_DAYS_COUNT, 0 );
				SaveWrapper.setInt( GrowSaveKey.LAST_FOOD_DAYS, days );
			}

		}

		void onTakeCapture() {

			int captureCount = SaveWrapper.getInt( GrowSaveKey.CAPTURE_COUNT );
			List<GrowMasterService.DegreeMaster> list = degreeMasterList.Where(
				d => d.type == GrowMasterService.DegreeMaster.TYPE.CAPTURE ).ToList();
			foreach ( GrowMasterService.DegreeMaster m in list ) {
				_check( m, captureCount );
			}

		}

		void _check( GrowMasterService.DegreeMaster m, int v) {
			if ( v >= m.value ) {
				string key = GrowSaveKey._DEGREE_ID_ + m.id;
				if ( ! SaveWrapper.getBool(key) ) {
					SaveWrapper.setBool( key, true );
					NotificationCenter.DefaultCenter.PostNotification(this, "onChangeDegree");
					GrowTickerManager.Ticker t = GrowTickerManager.create();
					t.message = "称号「" + m.title + "」已获得！";
					SingletonMonoBehaviour<GrowTickerManager>.Instance.addTail(t);
				}
			}
		}

	}

}
