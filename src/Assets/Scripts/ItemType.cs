/// <summary>
/// The five types a ring can take; board checks match runs of equal type.
/// </summary>
public enum ItemType {
	CommonTypeA,
	CommonTypeB,
	CommonTypeC,
	CommonTypeD,
	CommonTypeE,
}
