/*
 * Defines two named modes, numbered zero and one in order.
 */
using UnityEngine;


namespace NativeDialogModes{
	public enum  eModes
	{
		WEBVIEW_DIALOG_MODE,
		FAST_APP_SWITCH_SHARE_DIALOG
	}
}
