/*
 * Declares what a presenter exposes: a parent link, its GameObject, initialization steps, and
 * forced initialization with an argument.
 */
using UnityEngine;

namespace UniRx
{
    public interface IPresenter
    {
        IPresenter Parent { get; }
        
        GameObject gameObject { get; }
        
        void RegisterParent(IPresenter parent);
        
        void InitializeCore();
        
        void StartCapturePhase();
        
        void Awake();

        void ForceInitialize(object argument);
    }
}
