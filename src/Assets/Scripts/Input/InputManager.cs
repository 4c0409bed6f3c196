/*
 * Rewired input manager that skips platform detection and always reports standalone Windows, not
 * editor or webplayer. It creates external tools for the Rewired base class and leaves the
 * recompile check empty.
 */
using System.ComponentModel;
using System.Text.RegularExpressions;
using Rewired.Config;
using Rewired.Data;
using Rewired.Interfaces;
using Rewired.Platforms;
using Rewired.Utils;
using Rewired.Utils.Interfaces;
using UnityEngine;
namespace Rewired
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class InputManager : InputManager_Base
	{
		public InputManager()
		{
		}

		protected override void DetectPlatform()
		{
			this.editorPlatform = EditorPlatform.None;
			this.platform = Platform.Unknown;
			this.webplayerPlatform = WebplayerPlatform.None;
			this.isEditor = false;
			string deviceName = SystemInfo.deviceName ?? string.Empty;
			string deviceModel = SystemInfo.deviceModel ?? string.Empty;
			this.platform = Platform.Windows;
		}

		protected override void CheckRecompile()
		{
		}

		protected override IExternalTools GetExternalTools()
		{
			return new ExternalTools();
		}

		private bool CheckDeviceName(string searchPattern, string deviceName, string deviceModel)
		{
			// Returns true when the pattern matches either the device name or the model, ignoring
			// case.
			return Regex.IsMatch(deviceName, searchPattern, RegexOptions.IgnoreCase) || Regex.IsMatch(deviceModel, searchPattern, RegexOptions.IgnoreCase);
		}
	}
}
