/*
 * A Rect that holds a ParticleSystem, loaded by name through ResourceLoader, and applies its own
 * sorting layer and order to that system's Renderer. Prepare loads the initial name. In play mode,
 * changing particleName releases the current resource's reference count and loads the new
 * particle. The sorting coroutine waits frame by frame until uParticle is assigned, which nothing
 * in this class does itself.
 */
using UnityEngine;
using System.Collections;
using ZennoVik.Libraries;


namespace ZennoVik
{

  namespace Assemblies
  {

    namespace Core
    {
      /** Particle
       * @brief ParticleSystemを持つ矩形。
       * @date 2014/11/05
       * @version 1.0
       */
      public class Particle : Rect
      {
        // <summary>
        // _particleName
        // </summary>
        [SerializeField]
        private string _particleName = string.Empty;

        // <summary>
        // Reference
        // </summary>
        private ParticleSystem _uParticle;
        
        // <summary>
        // particleName
        // </summary>
        public string particleName
        {
          get
          {
            return _particleName;
          }
          set
          {
            if( _particleName != value )
            {
              _particleName = value;
              // Outside play mode, only the name changes. In play mode, the previous resource's
              // reference count is dropped first; an empty new name then loads nothing, because
              // LoadParticle returns early.
              if( UnityEngine.Application.isPlaying )
              {
                if( null != resourceInformation )
                {
                  ResourceLoader.instance.DecrementReferenceCounter( resourceInformation );
                }
              
                LoadParticle();
              }
            }
          }
        }

        // <summary>
        // uParticle
        // </summary>
        public ParticleSystem uParticle
        {
          get
          {
            return _uParticle;
          }
          set
          {
            if( _uParticle != value )
            {
              _uParticle = value;
            }
          }
        }



        /* @brief 
         *  準備
         * @param[in] none
         * @return none
         */
        public override void Prepare()
        {
          // 親の初期化処理をする
          base.Prepare();

          // パーティクルをロード
          onPrepareDelegateList.Add(
            () => 
            {
              if( !string.IsNullOrEmpty( particleName ) )
              {
                LoadParticle();
              }

              return true;
            }
          );
        }

        // <summary>
        // LoadParticle
        // </summary>
        public void LoadParticle()
        {
          // 処理を実施できないのでスルー
          if( string.IsNullOrEmpty( particleName ) )
          {
            return;
          }

          // パーティクルが実体化されている場合は、元を削除
          if( null != uParticle )
          {
            // The old particle's GameObject is destroyed before a new one is requested, but
            // uParticle itself is not cleared here.
            GameObject.Destroy( uParticle.gameObject );
          }

          ResourceLoader.instance.LoadParticle( this, particleName );
        }

        /* @brief 
         *  ソーティングを適応するコルーチン
         * @param[in] none
         * @return none
         */
        protected override IEnumerator ApplySortingCoroutine()
        {
          // Polls once per frame until uParticle is non-null. If it is never set, the coroutine
          // never reaches the sorting lines.
          while( null == uParticle )
          {
            yield return null;
          }

          // Layer and order are written to the Renderer on the particle's GameObject, not to this
          // Rect.
          uParticle.gameObject.GetComponent<Renderer>().sortingLayerName = this.sortingLayerName;
          uParticle.gameObject.GetComponent<Renderer>().sortingOrder = this.sortingOrder;

          yield break;
        }

        /* @brief 
         *  インスペクター上で値が変更された際に呼ばれます。
         * @param[in] none
         * @return none
         */
        public override void OnValidate()
        {
          // Sorting is re-applied after an inspector change only while this component is active
          // and enabled.
          base.OnValidate();
          
          // 実行中
          if( this.isActiveAndEnabled )
          {
            // 表示順を適応する
            this.ApplySorting();
          }
        }
      }
    }
  }
}
