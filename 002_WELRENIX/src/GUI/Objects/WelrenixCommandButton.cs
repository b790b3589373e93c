using WELRENIX.EventSystem;
using WELRENIX.Input;
using WELRENIX.Main;

namespace WELRENIX.GUI.Objects
{
	/// <summary>
	/// WelrenixCommandButton - one verb button of the command window. A click selects its command
	/// (CommandSelectedEvent with true) or, when it is already selected, deselects it (false). The
	/// command states clear, disable and enable the buttons through their GUI messages.
	/// </summary>
	public class WelrenixCommandButton : WelrenixBase
	{
		#region Member Variables

		/// <summary>
		/// The verb this button selects.
		/// </summary>
		public CommandType Command = CommandType.None;

		private bool m_selected = false;
		private bool m_disabled = false;

		#endregion

		#region Properties

		/// <summary>
		/// True while this button's command is the selected one.
		/// </summary>
		public bool IsSelected
		{
			get { return m_selected; }
		}

		/// <summary>
		/// True while the commands are disabled (actions are running); clicks are ignored then.
		/// </summary>
		public bool IsDisabled
		{
			get { return m_disabled; }
		}

		#endregion

		#region WelrenixBase Overrides

		protected override void DoAwake()
		{
			base.DoAwake();
			GuiManager.Instance.AddHandler<bool>(GuiMessages.ClearCommandSelection, OnClearCommands);
			GuiManager.Instance.AddHandler(GuiMessages.DisableCommands, OnDisableCommands);
			GuiManager.Instance.AddHandler(GuiMessages.EnableCommands, OnEnableCommands);
			EventManager.Instance.Subscribe<CommandSelectedEvent>(OnCommandSelected);
		}

		protected override void DoDestroy()
		{
			GuiManager.Instance.RemoveHandler<bool>(GuiMessages.ClearCommandSelection, OnClearCommands);
			GuiManager.Instance.RemoveHandler(GuiMessages.DisableCommands, OnDisableCommands);
			GuiManager.Instance.RemoveHandler(GuiMessages.EnableCommands, OnEnableCommands);
			EventManager.Instance.Unsubscribe<CommandSelectedEvent>(OnCommandSelected);
			base.DoDestroy();
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Sent by NGUI's UICamera when the button is clicked.
		/// </summary>
		public void OnClick()
		{
			if (!m_disabled)
			{
				EventManager.Instance.Post(new CommandSelectedEvent(Command, !m_selected));
			}
		}

		/// <summary>
		/// Keeps the button in step with the selection, whoever posted it: selecting another verb
		/// deselects this one.
		/// </summary>
		private void OnCommandSelected(CommandSelectedEvent e)
		{
			if (e.Command == Command)
			{
				m_selected = e.SelectionState;
			}
			else if (e.SelectionState)
			{
				m_selected = false;
			}
		}

		private void OnClearCommands(bool cancelled)
		{
			m_selected = false;
		}

		private void OnDisableCommands()
		{
			m_disabled = true;
		}

		private void OnEnableCommands()
		{
			m_disabled = false;
		}

		#endregion
	}
}
