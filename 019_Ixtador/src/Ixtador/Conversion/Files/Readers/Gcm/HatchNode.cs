using System;
using System.Globalization;
using Ixtador.Framework.Hatch;

namespace Ixtador.Conversion.Files.Readers.Gcm
{
	/// <summary>
	/// HatchNodeクラス
	/// </summary>
	struct HatchNode
	{
		private HatchPattern hatchPattern;
		private int nodeNo;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="hatchPattern"></param>
		/// <param name="nodeNo"></param>
		public HatchNode(HatchPattern hatchPattern, int nodeNo)
		{
			this.hatchPattern = hatchPattern;
			this.nodeNo = nodeNo;
		}


		#region 比較メンバ

		/// <summary>
		/// 比較
		/// </summary>
		/// <param name="hatchNode"></param>
		/// <returns></returns>
		public bool Equals(HatchNode hatchNode)
		{
			// ｾﾙ番号
			if (this.nodeNo != hatchNode.nodeNo)
			{
				return false;
			}
			
			// ﾊﾟﾀｰﾝのｽﾀｲﾙ
			if (this.hatchPattern.Style != hatchNode.HatchPattern.Style)
			{
				// Only the style is compared, so two patterns differing in other members still
				// count as the same entry.
				return false;
			}

			return true;
		}

		#endregion

		/// <summary>
		/// ハッシュコードの算出
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// The hash is the digit count of the cell number, sign included: 7 gives 1, 123 gives
			// 3, -45 gives 3. Nodes that compare equal share a cell number, so they always hash
			// alike.
			return nodeNo.ToString(CultureInfo.InvariantCulture).Length;
		}

		/// <summary>
		/// Equalsﾒｿｯﾄﾞ
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			// A null or any other type is never equal.
			if (!(obj is HatchNode))
			{
				return false;
			}
			return Equals((HatchNode)obj);
		}

		/// <summary>
		/// ＝＝演算子
		/// </summary>
		/// <param name="node1"></param>
		/// <param name="node2"></param>
		/// <returns></returns>
		public static bool operator ==(HatchNode node1, HatchNode node2)
		{
			return node1.Equals(node2);
		}

		/// <summary>
		/// ！＝演算子
		/// </summary>
		/// <param name="node1"></param>
		/// <param name="node2"></param>
		/// <returns></returns>
		public static bool operator !=(HatchNode node1, HatchNode node2)
		{
			return !node1.Equals(node2);
		}


		#region プロパティ
		/// <summary>
		/// 対象物[HatchPattern]を取得します
		/// </summary>
		public HatchPattern HatchPattern
		{
			get{ return this.hatchPattern; }
		}
		/// <summary>
		/// 対象物[NodeNo]を取得します
		/// </summary>
		public int NodeNo
		{
			get{ return this.nodeNo; }
		}
		#endregion
	}
}
