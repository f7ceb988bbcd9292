using System;
using UnityEngine;

/*
   Debug用スタブ
*/

namespace Windows.Kinect {
    /// <summary>
    /// This is just to compile. This doesn't really work.
    /// </summary>
    public class KinectSensor {
        /// <summary>
        /// Always null here, since nothing assigns it.
        /// </summary>
        public  CoordinateMapper CoordinateMapper;
    }
    /// <summary>
    /// This is just to compile. This doesn't really work.
    /// </summary>
    public class BodyFrameReader { }

    public class CoordinateMapper { }

    public class Body {
        public bool IsTracked;
     }

    public struct CameraSpacePoint {
        public float X;
        public float Y;
        public float Z;

        /// <summary>
        /// Falls back to the default value-type comparison, which compares field by field.
        /// </summary>
        public override bool Equals(object obj) {
            return base.Equals(obj);
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        /// <summary>
        /// Always returns true, whatever the coordinates.
        /// </summary>
        public static bool operator ==(CameraSpacePoint a, CameraSpacePoint b) {
            return true;
        }

        /// <summary>
        /// Always returns false, to match the == operator above.
        /// </summary>
        public static bool operator !=(CameraSpacePoint a, CameraSpacePoint b) {
            return false;
        }
    }
}
