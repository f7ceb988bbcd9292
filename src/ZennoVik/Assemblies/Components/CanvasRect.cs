/*
 * Declares CanvasRect as an empty subclass of Rect, adding no members.
 */
using ZennoVik.Assemblies.Core;

namespace ZennoVik.Assemblies.Components {
    public class CanvasRect : Rect {}
}
