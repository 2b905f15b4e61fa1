namespace Shared.Data.Enums
{
	// The screens name the same operations differently (validators: Sale/Purchase/Transfer/Displacement,
	// DocumentHeaderDialog: Exit/Entry/Transfer/Transport, DocumentCardComponent: Outbound/Inbound/Transfer/Internal,
	// DocumentPage: Move/Receive/Input/Output): the names of one operation share its value.
	public enum OperationType
	{
		Sale,
		Purchase,
		Correction,
		Transfer,
		Displacement,
		Return,
		Exit = Sale,
		Outbound = Sale,
		Move = Sale,
		Entry = Purchase,
		Inbound = Purchase,
		Receive = Purchase,
		Input = Transfer,
		Transport = Displacement,
		Internal = Displacement,
		Output = Displacement
	}
}
