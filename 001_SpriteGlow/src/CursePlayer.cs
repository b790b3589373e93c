/*
 * Scene action that starts, retunes or removes a single curse effect, which it finds through the
 * game controller or creates on demand.
 */
using WELRENIX.GameData.Serializables;
using WELRENIX.Input;
using WELRENIX.Main;
using WELRENIX.Utility.Extensions;
using UnityEngine;

public class CursePlayer : Action
{
	Curse m_curse;
	
	public float Modifier = 0.4f;
	public bool Enabled = true;
		
	// essentially, if Enabled is true, play, if Enabled is false, stop.
    public override void Execute(InteractionData interactionData) {
		m_curse = GameController.Instance.GetObject<Curse>();
		
		if (m_curse == null) {
			m_curse = WelrenixBase.CreateInstance<Curse>();
			// Kept across scene loads so the curse continues after the scene that started it
			// unloads.
			UnityEngine.Object.DontDestroyOnLoad(m_curse.gameObject);
		}
		
		if (Enabled) {
			if (!m_curse.isActive) {
				m_curse.Play(Modifier);
			}
			else {
				m_curse.Modifier = Modifier;
			}
		}
		else {
			UnityEngine.Object.Destroy(m_curse.gameObject);
			m_curse = null;
		}
    }
}
