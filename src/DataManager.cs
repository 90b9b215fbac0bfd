/// <summary>
/// Loads the static tables once at boot; the tables themselves live in StaticDataManager.
/// </summary>
public class DataManager : Immortal<DataManager> {

	private StaticDataManager staticData = new StaticDataManager();

	public void LoadStaticData(){
		staticData.LoadAll();
	}
}
