/*
 * Generic singleton base that only holds a settable Kinect sensor reference; its application pause
 * and quit handlers are empty and do nothing.
 */
using Windows.Kinect;

namespace ZennoVik.Libraries.Kinect
{
    public abstract class Base<T> : SingletonMonoBehaviour<T> where T :Base<T>
    {
        private KinectSensor _sensor = null;

        public KinectSensor sensor
        {
            get { return _sensor; }
            set { _sensor = value; }
        }

        #region LEGACY UNITY FUNCTIONS

        public void OnApplicationPause(bool pauseState)
        {

        }

        public void OnApplicationQuit()
        {
        }
        #endregion
    }

}
