using UnityEngine.EventSystems;

namespace CurvedUI
{
	/// <summary>
	/// Input module that leaves out the touch pass of the standalone module.
	/// </summary>
	public class CurvedUIInputModule : StandaloneInputModule
	{
		public override void Process()
		{
			bool flag = SendUpdateEventToSelectedObject();
			if (base.eventSystem.sendNavigationEvents)
			{
				if (!flag)
				{
					// Move and submit events are only sent while no earlier handler used the
					// event.
					flag |= SendMoveEventToSelectedObject();
				}
				if (!flag)
				{
					SendSubmitEventToSelectedObject();
				}
			}
			ProcessMouseEvent();
		}
	}
}
