// Stand-in for the project's TuneManager (wrapper around the TUNE attribution SDK, SDK not available): a
// singleton component that sends nothing; purchases are only written to the log.
// It derives from the project's own SingletonMonoBehaviour<T> (src), so it is compiled into the game
// assembly (src/Game.csproj includes this file), not into Analytics.dll.
using UnityEngine;
using UnityEngine.Purchasing;
using ZennoVik.Libraries;

public class TuneManager : SingletonMonoBehaviour<TuneManager> {
	public void SendPurchaseEvent(Product product) {
		UnityEngine.Debug.Log("TUNE purchase event (not sent): " + (product == null ? "null" : product.definition.id));
	}
}
