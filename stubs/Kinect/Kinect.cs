// Stand-in for the Kinect v2 Unity plugin (Windows.Kinect): the joint/tracking enums and the Vector4 struct the
// code uses. The sensor classes are the project's own compile-only stub (src/Windows/Kinect/KinectSensor.cs):
// no sensor is ever present, so no body frames arrive.
namespace Windows.Kinect {
	public enum JointType {
		SpineBase = 0, SpineMid = 1, Neck = 2, Head = 3,
		ShoulderLeft = 4, ElbowLeft = 5, WristLeft = 6, HandLeft = 7,
		ShoulderRight = 8, ElbowRight = 9, WristRight = 10, HandRight = 11,
		HipLeft = 12, KneeLeft = 13, AnkleLeft = 14, FootLeft = 15,
		HipRight = 16, KneeRight = 17, AnkleRight = 18, FootRight = 19,
		SpineShoulder = 20, HandTipLeft = 21, ThumbLeft = 22, HandTipRight = 23, ThumbRight = 24
	}

	public enum TrackingState { NotTracked = 0, Inferred = 1, Tracked = 2 }

	public struct Vector4 {
		public float X;
		public float Y;
		public float Z;
		public float W;
	}
}
