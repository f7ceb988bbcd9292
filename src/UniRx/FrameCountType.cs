/*
 * Lists three frame timing kinds: Update, FixedUpdate and end of frame.
 */
namespace UniRx
{
    public enum FrameCountType
    {
        Update,
        FixedUpdate,
        EndOfFrame
    }
}
