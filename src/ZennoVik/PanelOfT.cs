using UnityEngine;


namespace ZennoVik
{
  
  namespace Assemblies
  {
    
    namespace Core
    {
      /** Panel<T>
       * @brief パネルクラスです。
       * @date 2014/09/19
       * @version 1.0
       */
      public class Panel<T> : Panel
        where T :
            Panel<T>
      {

        // <summary>
        // インスタンスフィールド
        // </summary>
        private static T _instance = null;

        // <summary>
        // Initializes static members of the class.
        // </summary>
        static Panel()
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
          // Same singleton rule as Movie: the last awake instance wins and any destroy clears it.
          base.Awake();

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

          if( ReferenceEquals( _instance, this ) )
          {
            _instance = null;
          }
        }
      }
    }
  }
}
