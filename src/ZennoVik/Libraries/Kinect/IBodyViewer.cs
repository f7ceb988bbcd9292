/*
 * Declares one method that hands a Body to the implementing viewer.
 */
using UnityEngine;

namespace ZennoVik.Libraries.Kinect
{
	public interface IBodyViewer
	{
		void SetBody (Body body);
	}	

}
