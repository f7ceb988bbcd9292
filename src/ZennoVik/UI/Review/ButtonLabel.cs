/*
 * Draws the text label of a dialog button. Prepare waits until the button reference is set. It
 * then rebuilds the static map of localized captions and sizes itself to the button. The caption
 * is wrapped in a color tag using the localized default font color, and best-fit shrinks the text
 * from a maximum size of 60.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Utilities;

namespace ZennoVik.UI.Review
{
	public class ButtonLabel : Text
	{
		public Button button;
		private static Dictionary<Button.ButtonType, string> buttonLabelMap = null;
		
		public ButtonLabel(){}
		
		override public void Prepare()
		{
			base.Prepare();
			
			onPrepareDelegateList.Add(() => {
				
				if(null == button)
				{
					return false;
				}

				// The shared map is rebuilt on every label's Prepare, so it holds whatever I18N
				// returns at that moment.
				buttonLabelMap = new Dictionary<Button.ButtonType, string>()
				{
					{ Button.ButtonType.Write, I18N.GetString("Review.ButtonWrite", "協力する") },
					{ Button.ButtonType.Lator, I18N.GetString("Review.ButtonLator", "あとで") },
					{ Button.ButtonType.Never, I18N.GetString("Review.ButtonNever", "以降表示しない") }
				};
				
				size = Container.SIZE_BUTTON;
				areaSize = size;
				
				text = "<color=#{0}>{1}</color>".Sprintf(
					I18N.GetString("ui_default_font_color", "666666"),
					buttonLabelMap[button.buttonType]
				);
				
				fontSize = 60;
				
				uiText.horizontalOverflow = HorizontalWrapMode.Wrap;
				uiText.verticalOverflow = VerticalWrapMode.Truncate;
				uiText.resizeTextMaxSize = 60;
				uiText.resizeTextForBestFit = true;
	
				return true;
			});
		}
		
		override public IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
		}
	}
}
