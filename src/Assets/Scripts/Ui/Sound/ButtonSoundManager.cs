/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;

namespace Ui.Sound
{
	public class ButtonSoundManager : MonoBehaviour
	{
	}
}
