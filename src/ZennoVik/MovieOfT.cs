using UnityEngine;


namespace ZennoVik
{
  
  namespace Assemblies
  {
    
    namespace Core
    {
      /** Movie<T>
       * @brief ムービークラスです。
       * @date 2014/09/19
       * @version 1.0
       */
      public class Movie<T> : Movie
        where T :
            Movie<T>
      {

        // <summary>
        // インスタンスフィールド
        // </summary>
        private static T _instance = null;

        // <summary>
        // Initializes static members of the class.
        // </summary>
        static Movie()
        {
        }

        // <summary>
        // シングルトンインスタンス
        // </summary>
        public static T instance
        {
          get
          {
            return _instance;
          }
        }



        /* @brief 
         *  生成されたときに呼ばれます。
         * @param[in] none
         * @return none
         */
        public override void Awake()
        {
          base.Awake();

          // The last instance to wake becomes the shared instance, replacing any earlier one.
          _instance = ( T )( System.Object )this;
        }

        /* @brief 
         *  破棄時に呼ばれます。
         * @param[in] none
         * @return none
         */
        // <summary>
        // OnDestroy
        // </summary>
        public override void OnDestroy()
        {
          base.OnDestroy();

          // Cleared only by the instance that the slot still holds.
          if( ReferenceEquals( _instance, this ) )
          {
            _instance = null;
          }
        }
      }
    }
  }
}
