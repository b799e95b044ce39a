/*
 * Shows one title entry in a list with a check mark; the name is shown only once the title is
 * earned, and the check is on when the title is the saved selection. The check's active state is
 * the only selection state the node keeps, and onClickToggle reads it after flipping. init must
 * run before render or any click, since both read the stored master entry.
 */
using UnityEngine;
using UnityEngine.UI;
using Tack;

namespace GrowPackage {
	public class GrowDegreeNode : MonoBehaviour {

		Transform title;
		Transform description;
		Transform toggle;
		Transform check;

		Text titleText;
		Text descriptionText;

		GrowMasterService.DegreeMaster degreeMaster;

		void Awake() {
			title = transform.FindChild("Title");
			description = transform.FindChild("Description");
			toggle = transform.FindChild("Toggle");
			check = toggle.FindChild("Check");

			titleText = title.GetComponent<Text>();
			descriptionText = description.GetComponent<Text>();
		}

		/// <summary>
		/// Stores the entry and draws it; Awake must already have found the child objects.
		/// </summary>
		public void init ( GrowMasterService.DegreeMaster m ) {
			degreeMaster = m;
			_render();
		}

		public void render() {
			_render();
		}

		/// <summary>
		/// Flips the check first, then saves from the new state: selecting stores this id as the
		/// chosen title, deselecting clears the choice. A title not yet earned can't be chosen.
		/// </summary>
		public void onClickToggle() {
			if ( !SaveWrapper.getBool( GrowSaveKey._DEGREE_ID_ + degreeMaster.id ) ) {
				return;
			}
			_toggle();
			if ( _isSelected() ) {
				SaveWrapper.setString( GrowSaveKey.DEGREE_SETTING, degreeMaster.id );
				NotificationCenter.DefaultCenter.PostNotification(this, "onChangeDegree");
			} else {
				SaveWrapper.deleteKey( GrowSaveKey.DEGREE_SETTING );
				NotificationCenter.DefaultCenter.PostNotification(this, "onChangeDegree");
			}
		}

		void _render() {
			string key = GrowSaveKey._DEGREE_ID_ + degreeMaster.id;
			if ( SaveWrapper.getBool( key ) ) {
				titleText.text = degreeMaster.title;
				descriptionText.text = "(" + degreeMaster.description + ")";
				string setting = SaveWrapper.getString(GrowSaveKey.DEGREE_SETTING);
				// Any other saved id unchecks this node, so rerendering all nodes after a change
				// leaves only the chosen one checked.
				if ( !string.IsNullOrEmpty(setting) && setting == degreeMaster.id ) {
					_select(true);
				} else {
					_select(false);
				}
			} else {
				// Unearned entries leave the check as it was.
				titleText.text = "???";
				descriptionText.text = string.Empty;
			}
		}

		void _toggle( ) {
			_select( !_isSelected() );
		}

		void _select( bool is_on ) {
			check.gameObject.SetActive(is_on);
		}
			
		bool _isSelected() {
			return check.gameObject.activeSelf;
		}

	}
}
