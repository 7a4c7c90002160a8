// Stand-in for the equipment slot's update (RoR2.EquipmentSlot.MyFixedUpdate): each equipment set
// that the inventory can use recharges on its own timer.
namespace RoR2
{
	public partial class EquipmentSlot
	{
		public float[] cooldownTimers = new float[1];

		public void MyFixedUpdate(float deltaTime)
		{
			int setCount = inventory.accessibleEquipmentSetCount;
			for (int i = 0; i < setCount; i++)
				cooldownTimers[i] -= deltaTime;
		}
	}
}
