// Stands in for uSequencer's runtime namespaces uSequencerRuntime and uSequencerRuntime.NGUI, which
// the game names only in using lines; this class is the alias target the game names.
using UnityEngine;

namespace uSequencerRuntime.NGUI
{
	public class NGUIDebug : MonoBehaviour
	{
	}
}
