/*
 * Collects shapes into two separate lists and, on each SnapshotCounts call, appends the current
 * sizes of both lists to a third list as a consecutive pair. Walking the snapshot enumerator two
 * values at a time gives the first-list and second-list sizes at each snapshot. Reset clears all
 * three lists together, so the counts stay in step with the shapes.
 */
#region Using Directives
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using System.Collections.Generic;
using System.Collections.ObjectModel;
#endregion

namespace App.Fonts
{
	internal sealed class ShapeBuffer
	{
		/// <summary>
		/// Pairs of sizes, first list then second; for example, 3 first shapes and 1 second shape
		/// followed by a snapshot appends 3 then 1.
		/// </summary>
		List<int> snapshotCounts;
		List<IxtadorShape> firstShapes;
		List<IxtadorShape> secondShapes;
		public ShapeBuffer()
		{
			this.snapshotCounts = new List<int>();
			this.firstShapes = new List<IxtadorShape>();
			this.secondShapes = new List<IxtadorShape>();
		}
		public ReadOnlyCollection<IxtadorShape> FirstShapes
		{
			// Wraps the live list rather than a copy, so later additions show through this view.
			get { return new ReadOnlyCollection<IxtadorShape>(this.firstShapes); }
		}
		public ReadOnlyCollection<IxtadorShape> SecondShapes
		{
			get { return new ReadOnlyCollection<IxtadorShape>(this.secondShapes); }
		}
		public void AddFirstShape(IxtadorShape shape)
		{
			this.firstShapes.Add(shape);
		}
		public void AddSecondShape(IxtadorShape shape)
		{
			this.secondShapes.Add(shape);
		}
		public void SnapshotCounts()
		{
			this.snapshotCounts.Add(this.firstShapes.Count);
			this.snapshotCounts.Add(this.secondShapes.Count);
		}
		public IEnumerator<int> GetSnapshotEnumerator()
		{
			// Enumerates the live list, so a SnapshotCounts call during enumeration makes the next
			// MoveNext throw.
			return this.snapshotCounts.GetEnumerator();
		}
		public void Reset()
		{
			this.snapshotCounts.Clear();
			this.firstShapes.Clear();
			this.secondShapes.Clear();
		}
	}
}
