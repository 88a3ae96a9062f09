using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.Cad.Snap
{
	/// <summary>
	/// Snaps to the nearest node of the canvas grid (the environment's GridInfo: base point and
	/// spacing). The node is taken when the point lies within GridSnappingPixelThreshold of it on
	/// both axes, or always when GridSnappingThresholdMode makes the threshold follow the grid.
	/// </summary>
	internal class AutoGridSnappingTechnique : ISnappingTechnique
	{
		private IActionReceiver _actReceiver;
		private SnappingEnableInformation _snappingEnableInformation;

		public AutoGridSnappingTechnique(IActionReceiver actReceiver, SnappingEnableInformation snappingEnableInformation)
		{
			_actReceiver = actReceiver;
			_snappingEnableInformation = snappingEnableInformation;
		}

		public void Initialize()
		{
		}

		public void Initialize(IEnumerable<IxtadorPoint> snapDirectionPoints)
		{
		}

		public bool Snap(CanvasMouseEventArgs eventArgs, IList<BasicSnapPoint> snappedPointList)
		{
			GridInfo grid = _actReceiver.Environment.GridInfo;
			if (!_snappingEnableInformation.SnappingEnabled || grid.SpacingX <= 0f || grid.SpacingY <= 0f)
				return false;

			float x = grid.BaseX + (float)Math.Round((eventArgs.X - grid.BaseX) / grid.SpacingX) * grid.SpacingX;
			float y = grid.BaseY + (float)Math.Round((eventArgs.Y - grid.BaseY) / grid.SpacingY) * grid.SpacingY;
			SnapInfo snapInfo = _actReceiver.Environment.SnapInfo;
			if (!snapInfo.GridSnappingThresholdMode)
			{
				float threshold = _actReceiver.DistanceToReal(snapInfo.GridSnappingPixelThreshold);
				if (Math.Abs(x - eventArgs.X) > threshold || Math.Abs(y - eventArgs.Y) > threshold)
					return false;
			}

			snappedPointList.Add(new GridSnapPoint(new IxtadorPoint(x, y), _actReceiver));
			return true;
		}

		public void EndSnapping()
		{
		}
	}
}
