namespace com.draranor.Interfaces {
	/// <summary>
	/// A vessel that cameras follow: its position and its yaw, pitch and roll.
	/// </summary>
	public interface IVesselDataProvider : IPositionProvider, IYawRollPitchProvider {
	}
}
