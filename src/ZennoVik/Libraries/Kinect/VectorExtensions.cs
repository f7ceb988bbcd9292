/*
 * Converts Kinect vectors and joint orientations into Unity types. ToQuaternion also applies
 * optional mirroring and expresses the result relative to a reference rotation.
 */
using UnityEngine;
using Windows.Kinect;
using Vector4 = Windows.Kinect.Vector4;

namespace ZennoVik.Libraries.Kinect{
    /// <summary>
    /// VectorExtensions
    /// </summary>
    public static class VectorExtensions {

        public static Quaternion ToQuaternion(this Vector4 self, Quaternion compare)
        {
            if (BodyManager.instance.isMirror)
            {
                // With mirroring on, (x, y, z, w) becomes (x, -y, -z, w), and the line below then
                // yields (-x, y, -z, w).
                self = ToMirror(self);
            }

            // Without mirroring, X and Y are negated. Left-multiplying by the inverse of compare
            // gives the rotation relative to it.
            return Quaternion.Inverse(compare) * new Quaternion(-self.X,-self.Y, self.Z,self.W);
        }

        public static Vector4 ToMirror(this Vector4 self)
        {
            return new Vector4()
            {
                X = self.X,
                Y = -self.Y,
                Z = -self.Z,
                W = self.W
            };
        }

        public static Vector3 ToVector3(this CameraSpacePoint self)
        {
            return new Vector3(self.X,self.Y,self.Z);
        }

        public static Vector3 ToVector3(this Vector4 self)
        {
            return new Vector3(self.X,self.Y,self.Z);
        }
    }
}
