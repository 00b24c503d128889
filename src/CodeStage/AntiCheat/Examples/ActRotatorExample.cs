/*
 * Spins its GameObject about the vertical axis each frame, at speed degrees per second.
 */
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.Examples
{
	[AddComponentMenu("")]
	public class ActRotatorExample : MonoBehaviour
	{
		[Range(1, 100)]
		public float speed = 5;

		private void Update()
		{
			// Multiplying by deltaTime keeps the rate frame-independent: at speed 5 and 60 fps
			// each frame turns about 0.083 degrees, 5 per second.
			transform.Rotate(0, speed * Time.deltaTime, 0);
		}
	}
}
