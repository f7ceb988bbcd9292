using System.Collections;
using ZennoVik.Assemblies.Core;

namespace Assemblies.Ice.Decoration
{
	/// <summary>
	/// Spot on the ice where one decoration goes. It shows a sign until the container places
	/// something there and removes the sign.
	/// </summary>
	public class TargetArea : Rect
	{
		public TargetSign targetSign;

		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			targetSign = Instantiate<TargetSign>();
		}
	}

	/// <summary>
	/// The mark inside an empty TargetArea.
	/// </summary>
	public class TargetSign : ZennoVik.Assemblies.Core.Image, IAssemblySprite
	{
	}
}
