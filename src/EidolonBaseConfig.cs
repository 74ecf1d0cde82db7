/// <summary>
/// Base config that reads an eidolon id from the JSON key "eidolonId".
/// </summary>
public class EidolonBaseConfig
{
	protected int id_;

	public EidolonBaseConfig ()
	{
	}

	public virtual void Init (JsonValue json)
	{
		this.id_ = json.Get ("eidolonId").GetInt ();
	}

	public virtual	int GetId ()
	{
		return this.id_;
	}
}
