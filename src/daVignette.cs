using System.Collections.Generic;

/// <summary>
/// Vignettes (DataManager.vignette): the motion master, as the server sends it.
/// </summary>
public class daVignette
{
	public class MasterData
	{
		public List<VignetteMotionData> motions = new List<VignetteMotionData>();

		public VignetteMotionData GetVignetteMotionData( int id )
		{
			return motions.Find( m => m.id == id );
		}
	}

	public MasterData masterData = new MasterData();
}
