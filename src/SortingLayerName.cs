/*
 * Declares an empty PropertyAttribute for marking fields; it carries no data.
 */
using UnityEngine;

class SortingLayerName : PropertyAttribute {
}
