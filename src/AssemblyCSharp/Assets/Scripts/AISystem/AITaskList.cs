/*
 * Runs one AI task per ExecuteNext call, chosen by integer priority. It usually repeats the
 * priority used last time. Otherwise it scans priorities from 1 up to maxPrior and takes the first
 * task whose CanExecute and ShouldExecute both pass.
 */
using UnityEngine;
using System.Collections.Generic;

public class AITaskList {

	public Dictionary<int, AITask> tasks = new Dictionary<int, AITask>();

	public const int RESPONSE_CHANCE = 5; // %chance to let the AI go to the first task they can (to emulate 'reaction time')

	private int maxPrior = 0;

	private int lastPrior = -1;

	public void Add(int priority, AITask task) {
		// Dictionary.Add throws on a duplicate key, so each priority can hold only one task.
		tasks.Add(priority, task);
		maxPrior = System.Math.Max(maxPrior, priority);
	}

	public AITaskList() {
		// maxPrior is still 0 here, so this is Random.Range(1, 1), which returns 1.
		lastPrior = Random.Range(1, maxPrior + 1);
	}

	public void ExecuteNext() {
		int i = 1;
		AITask task = null;

		// The roll gives 1..100, so rolls 5..100 (96 of 100) keep the last task if it can still
		// run. This path skips ShouldExecute.
		if(lastPrior > -1 && Random.Range(1, 101) >= RESPONSE_CHANCE && tasks.ContainsKey(lastPrior) && tasks[lastPrior].CanExecute()) {
			i = lastPrior;
			task = tasks[lastPrior];
		} else {
			for(; i <= maxPrior; i++) {
				if(tasks.ContainsKey(i)) {
					AITask candidate = tasks[i];
					if(candidate.CanExecute() && candidate.ShouldExecute()) {
						task = candidate;
						break;
					}
				}
			}
		}

		// If the scan finds nothing, i ends at maxPrior + 1, which has no task, so the next call
		// scans again.
		lastPrior = i;
		if(task != null) {
			task.Execute();
		}
	}

}
