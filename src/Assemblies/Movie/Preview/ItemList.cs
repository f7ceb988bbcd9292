/*
 * Manages the carousel of preview Items as a linked list of loaded entries. Move advances
 * _currentIndex by the axis sign and emits a move-begin event. Every Item uses that event to shift
 * its slot, and AppendItem uses it to load the entry two steps ahead. After MOVE_DURATION a
 * move-end event lets RemoveItem drop an entry from the far end. Flicks, the end of a preview
 * movie and one timed move after loading all go through Move.
 */
using UniRx;
using ZennoVik;

namespace Assemblies.Movie.Preview {
  public class ItemList : ZennoVik.Assemblies.Core.Rect {
    /// <summary>
    /// Entries are loaded this many indices ahead of the current one.
    /// </summary>
    const int _APPEND_INDEX_AMOUNT = 2;

    UniRx.Subject<MoveAxis> _onMoveBeginObserver = new UniRx.Subject<MoveAxis>();
    UniRx.Subject<MoveAxis> _onMoveEndObserver = new UniRx.Subject<MoveAxis>();

    System.Collections.Generic.LinkedList<Item> _itemList = new System.Collections.Generic.LinkedList<Item>();
    /// <summary>
    /// Starts at -1, so indices 0 and 1 sit at slots 1 and 2, matching the slots given when they
    /// are created.
    /// </summary>
    int _currentIndex = -1;

    public override void Prepare() {
      base.Prepare();

      this.onPrepareDelegateList.Add(() => {
        return true;
      });
    }

    public override System.Collections.IEnumerator Perform() {
      yield return StartCoroutine(base.Perform());

      // Container freeze and melt events turn the list's flick input off and on.
      Container.instance.OnFreezeEventReceivableAsObservable()
        .Subscribe(this.DeactivateEventReceivable);

      Container.instance.OnMeltEventReceivableAsObservable()
        .Subscribe(this.ActivateEventReceivable);

      this.OnFingerFlickToLeftAsObservable()
          .Subscribe((_) => this.Move(MoveAxis.Left));

      this.OnFingerFlickToRightAsObservable()
          .Subscribe((_) => this.Move(MoveAxis.Right));

      // Needs at least two loaded entries; one second after the first two are created, an
      // automatic Left move runs.
      Container.instance.modelList.OnCompleteLoadMovieListAsObservable()
        .Subscribe((_) => {
          this._itemList.AddLast(this.InstantiateItem(0, 1));
          this._itemList.AddLast(this.InstantiateItem(1, 2));

          this.sequence.Init("InitialMove")
                      .Wait(1)
                      .Add(() => {
                        this.Move(MoveAxis.Left);
                      })
                      .Run();
        })
        .AddTo(this);

      this.OnMoveBeginAsObservable()
          .Subscribe((x) => {
            this.AppendItem(x);
          });

      this.OnMoveEndAsObservable()
          .Subscribe((x) => {
            this.RemoveItem(x);
          });
    }

    Item InstantiateItem(Assemblies.MoveAxis moveAxis) {
      // Both the index and the slot step two places in the axis direction; e.g. _currentIndex 3
      // with sign +1 gives index 5 at slot 2.
      return this.InstantiateItem(this._currentIndex + System.Math.Sign((int)moveAxis) * ItemList._APPEND_INDEX_AMOUNT,
                                  System.Math.Sign((int)moveAxis) * ItemList._APPEND_INDEX_AMOUNT);
    }

    Item InstantiateItem(int index, int relativePosition) {
      var modelInformation = Container.instance.modelList.informationList[index];

      return this.Instantiate<Item>((x) => {
        // The slot is assigned inside the initializer, which creates the Item's reactive property
        // before its Prepare step runs.
        x.relativePosition = relativePosition;

        x.model = new Models.Movie.Preview {
          ID = modelInformation.ID,
          title = modelInformation.title,
          duration = modelInformation.duration,
          size = modelInformation.size,
          newly = modelInformation.newly
        };
      });
    }

    void AppendItem(Assemblies.MoveAxis moveAxis) {
      var index = this._currentIndex + System.Math.Sign((int)moveAxis) * ItemList._APPEND_INDEX_AMOUNT;
      // Nothing is appended beyond either end of informationList.
      if (index < 0 || Container.instance.modelList.informationList.Count <= index) {
        return;
      }

      switch (moveAxis) {
      case Assemblies.MoveAxis.Left:
        this._itemList.AddLast(this.InstantiateItem(moveAxis));
        break;

      case Assemblies.MoveAxis.Right:
        this._itemList.AddFirst(this.InstantiateItem(moveAxis));
        break;
      }
    }

    void RemoveItem(Assemblies.MoveAxis moveAxis) {
      Item item = null;
      switch (moveAxis) {
      case Assemblies.MoveAxis.Left:
        // Removal is skipped near either end; e.g. with 10 entries, Right removal stops once
        // _currentIndex exceeds 6.
        if (this._currentIndex < 3) {
          return;
        }

        item = this._itemList.First.Value;
        this._itemList.RemoveFirst();
        break;

      case Assemblies.MoveAxis.Right:
        if (this._currentIndex > Container.instance.modelList.informationList.Count - 4) {
          return;
        }

        item = this._itemList.Last.Value;
        this._itemList.RemoveLast();
        break;
      }

      if (null != item) {
        Destroy(item.gameObject);
      }
    }

    public void Move(Assemblies.MoveAxis moveAxis) {
      if (!this.CanMove(moveAxis)) {
        return;
      }

      // The index changes before the begin event, so AppendItem computes from the new index.
      this._currentIndex += System.Math.Sign((int)moveAxis);
      this._onMoveBeginObserver.OnNext(moveAxis);

      // The end event fires after MOVE_DURATION, 500 ms, matching the slide tween's length.
      UniRx.Observable.Timer(System.TimeSpan.FromMilliseconds(Item.MOVE_DURATION * 1000))
                      .Subscribe((_) => {
                        this._onMoveEndObserver.OnNext(moveAxis);
                      });
    }

    public System.IObservable<MoveAxis> OnMoveBeginAsObservable() {
      return this._onMoveBeginObserver.AsObservable();
    }

    public System.IObservable<MoveAxis> OnMoveEndAsObservable() {
      return this._onMoveEndObserver.AsObservable();
    }

    /// <summary>
    /// Refuses a move once the entry at the matching end is centered; it reads First and Last, so
    /// _itemList must not be empty.
    /// </summary>
    bool CanMove(Assemblies.MoveAxis moveAxis) {
      switch (moveAxis) {
      case Assemblies.MoveAxis.Left:
        if (this._itemList.Last.Value.isCentered) {
          return false;
        }
        break;

      case Assemblies.MoveAxis.Right:
        if (this._itemList.First.Value.isCentered) {
          return false;
        }
        break;
      }

      return true;
    }
  }
}
