/// <summary>
/// Enumerates four modes with explicit values 0 through 3, None being zero.
/// </summary>
public enum MovementTransferOnJump
{
	None = 0,
	InitTransfer = 1,
	PermaTransfer = 2,
	PermaLocked = 3,
}
