/*
 * On start, shows the failure view with a fixed script file path.
 */
using UnityEngine;
using TalraTia.Tech.FailureView;

public class DemoViewFailure : MonoBehaviour
{
	public FailureView failureView;

	private void Start()
	{
		failureView.Show("E:\\UnityProjects\\DrawClimber-v2\\Assets\\TalraTia\\View-Failure\\Demo\\Scripts\\DemoViewFailure.cs");
	}
}
