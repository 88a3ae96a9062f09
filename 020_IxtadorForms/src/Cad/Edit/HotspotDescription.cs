namespace Ixtador.Forms.Cad.Edit;

/// <summary>
/// Class HotspotDescription.
/// </summary>
public class HotspotDescription
{
	#region Fields

	/// <summary>
	/// Hotspot id.
	/// </summary>
	private int id;

	#endregion

	#region Constructors

	/// <summary>
	/// Initializes a new instance of the <see cref="HotspotDescription" /> class.
	/// </summary>
	/// <param name="hotspotId">The hotspot id.</param>
	public HotspotDescription( int hotspotId )
	{
		this.id = hotspotId;
	}

	#endregion

	#region Properties

	/// <summary>
	/// Gets or sets the hotspot id.
	/// </summary>
	/// <value>The hotspot id.</value>
	public int HotspotId
	{
		get
		{
			return this.id;
		}

		set
		{
			this.id = value;
		}
	}


	public int Index { get => this.HotspotId; set => this.HotspotId = value; }

	public int Id { get => this.HotspotId; set => this.HotspotId = value; }

	public int HotType { get => this.HotspotId; set => this.HotspotId = value; }

	#endregion
}
