/*
 * Satiety stat that drops by lowingSpeed times refreshTime on each Act. While Value sits at
 * exactly zero, it damages Health by damageSpeed times refreshTime without counting the damage as
 * an attack.
 */
using UnityEngine;
using UnityEngine.UI;

	public class Satiety : StatAbility 
	{
		private Health health;

		public float lowingSpeed = 0.5f;
		public float damageSpeed = 1.0f;
		
		protected override void Start()
		{
			base.Start();
			
			health = GetAbility<Health>();
		}
		
		public override void Act()
		{
			base.Act();
			
			Value -= lowingSpeed*refreshTime;

			if (Value == 0)
			{
				health.ApplyDamage(damageSpeed*refreshTime, false);
			}
		}
	}
