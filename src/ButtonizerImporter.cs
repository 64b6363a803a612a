/*
 * Empty component marked ExecuteInEditMode, so it also runs inside the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ButtonizerImporter : MonoBehaviour {

}
