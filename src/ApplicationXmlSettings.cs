/// <summary>
/// Base XML config; getExampleData returns the third data element's id attribute.
/// </summary>
public class ApplicationXmlSettings : ELXmlConfig<ApplicationXmlSettings>
{
	public override void LoadSettingsCompleted()
	{
		base.LoadSettingsCompleted();
	}

	public int getExampleData()
	{
		return intXPathed("/application/data[3]/@id");
	}
}
