/*
 * Runs the standalone input module's per-frame dispatch: first an update event to the selected
 * object, then move and submit events only if nothing has used the event yet, and finally mouse
 * events.
 */
using UnityEngine.EventSystems;

namespace CurvedUI
{
	public class CurvedUIInputModule : StandaloneInputModule
	{
		public override void Process()
		{
			bool usedEvent = SendUpdateEventToSelectedObject();
			if (base.eventSystem.sendNavigationEvents)
			{
				if (!usedEvent)
				{
					usedEvent |= SendMoveEventToSelectedObject();
				}
				if (!usedEvent)
				{
					SendSubmitEventToSelectedObject();
				}
			}
			ProcessMouseEvent();
		}
	}
}
