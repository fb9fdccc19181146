/*
 * Holds one scene row, a Scene_id and a Scene_name, which SceneMasterTable looks up and filters by
 * id.
 */
namespace TORVATRA.Game.Touken.Master
{
	public class SceneMaster : MasterBase
	{
		public SceneMaster ()
		{
			
		}

		private int scene_id;
		public int Scene_id {
			get {
				return scene_id;
			}
			set {
				scene_id = value;
			}
		}

		private string scene_name;
		public string Scene_name {
			get {
				return scene_name;
			}
			set {
				scene_name = value;
			}
		}
	}
}
