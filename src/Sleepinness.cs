/*
 * Sleepiness stat that drops by decreaseSpeed times refreshTime on each Act and forces sleep
 * through SleepAbility whenever Value is 5 or lower; Regen raises it again.
 */
using UnityEngine;
using UnityEngine.UI;

	public class Sleepinness : StatAbility 
	{
		private SleepAbility sleepAbility;

		public float decreaseSpeed = 0.3f;
		
		protected override void Start()
		{
			base.Start();
			
			sleepAbility = GetAbility<SleepAbility>();
		}
		
		public override void Act()
		{
			base.Act();
			
			Value -= decreaseSpeed*refreshTime;

			if(Value <= 5)
			{
				sleepAbility.ForcedSleep();
			}
		}
		
		public void Regen(float regen)
		{
			Value += regen;
		}
	}
