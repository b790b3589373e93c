/*
 * Base for the text box states: tracks whether the state is active, with SetActive and SetInactive
 * as hooks subclasses extend, and ProcessClick doing nothing unless overridden.
 */
using UnityEngine;
using WELRENIX.Sound;
using WELRENIX;

public class TextBoxState : MonoBehaviour
{   
    public TextWindowController Parent = null;

    protected bool m_active = false;
    public bool IsActive { get { return m_active; } }

    public virtual void SetActive(float speed) 
    {
        m_active = true;        
    }

    public virtual void SetInactive(float speed) 
    {
        m_active = false;        
    }

    public virtual void ProcessClick() { }
}
