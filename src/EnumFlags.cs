/*
 * Marker attribute with no members of its own.
 */
using UnityEngine;

public class EnumFlags : PropertyAttribute {

}
