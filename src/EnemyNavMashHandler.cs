/*
 * Each frame, while its enemy is not dead, measures the distance to the object named "Player" and
 * uses SendMessage to tell the enemy to fire when that distance is under 50 units, or to stop
 * firing otherwise.
 */
using UnityEngine;

public class EnemyNavMashHandler : MonoBehaviour
{
		GameObject target;
		NavMeshAgent agent;
		bool agentMoved;
		bool agentStoped;
		float distance;
		// Use this for initialization
		void Start ()
		{
		
				agentMoved = false;
				agentStoped = false;
				target = GameObject.Find ("Player");
				agent = GetComponent<NavMeshAgent> ();
				agent.speed = 10;
		}
	
		// Update is called once per frame
		void Update ()
		{
			
				if (agent.GetComponent<EnemyHandler> ().enemyState != EnemyState.Death) {
					
						float distance = Vector3.Distance (target.transform.position, agent.transform.position);
						if (distance < 50) {
								agent.SendMessage ("Firing", target);
						}
						else
						{
								agent.SendMessage("StopFiring");
						}
			}
		}
}
