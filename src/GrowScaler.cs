/*
 * Sets this object's uniform scale from GrowModel's param.scale at Start and again on each
 * onChangeGrowModel notification.
 */
using GrowPackage;
using UnityEngine;

namespace GrowPackage
{
	public class GrowScaler : MonoBehaviour {
		GrowModel growModel;

		void Awake()
		{
			growModel = FindObjectOfType<GrowModel> ();
			NotificationCenter.DefaultCenter.AddObserver (this, "onChangeGrowModel");
		}

		/// <summary>
		/// Start runs after every Awake, so GrowModel's param already exists.
		/// </summary>
		void Start()
		{
			_render ();
		}

		void onChangeGrowModel()
		{
			_render ();
		}

		void _render()
		{
			float scale = growModel.param.scale;
			transform.localScale = new Vector3 (scale, scale, scale);
		}
	}
}
