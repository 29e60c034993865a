/*
 * Supplies three angles that DummyCamera passes to Matrix.CreateFromYawPitchRoll to rotate its
 * position.
 */
namespace com.draranor.Interfaces {
	public interface IYawRollPitchProvider {
		float getPitch();
		float getRoll();
		float getYaw();
	}
}
