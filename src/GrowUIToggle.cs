/*
 * Keeps an on/off flag and shows onSprite or offSprite on this object's Image; setIsOn and toggle
 * both change the flag, then redraw.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GrowPackage
{
	public class GrowUIToggle : MonoBehaviour
	{
		Image image;

		public bool is_on;
		public Sprite onSprite;
		public Sprite offSprite;

		void Awake()
		{
			// _render needs this Image, so it must sit on the same object.
			image = GetComponent<Image>();
		}

		public void setIsOn(bool flag)
		{
			is_on = flag;

			_render();
		}

		public void toggle()
		{
			is_on = !is_on;

			_render();
		}

		void _render()
		{
			if (is_on) {
				image.sprite = onSprite;
			} else {
				image.sprite = offSprite;
			}
		}
	}
}
