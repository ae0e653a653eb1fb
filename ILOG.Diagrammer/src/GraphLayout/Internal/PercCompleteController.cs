namespace ILOG.Diagrammer.GraphLayout.Internal {
    /// <summary>
    /// The purpose of this class is to notify the layout about the percentage
    /// of the layout that is complete. In order to do this it divides the 
    /// layout into a set of steps and points.
    /// Each algorithm that works on a layout then
    /// divides its steps into these steps and keeps track
    /// of the work it has done with points 
    /// so that a total percentage for the layout can be calculated.
    /// During a step an algorithm can add
    /// points to the number of points done.
    /// </summary>
    internal sealed class PercCompleteController {

        /// <summary>
        /// Each step owns a share of the whole percentage; points done divided by points needed
        /// scale the current step's share.
        /// </summary>
        private int _numberOfStepsNeeded;
        private int _numberOfStepsDone;

        private float _percentageOfPreviousSteps;
        private float _percentageOfCurrentStepFromAll;

        private int _numberOfPointsNeeded;
        private int _numberOfPointsDone;

    internal PercCompleteController() {
        Init();
    }

    /// <summary>
    /// Initialization.
    /// </summary>
    public void  Init() {
        _numberOfStepsNeeded = 0;
        _numberOfStepsDone = 0;

        _percentageOfPreviousSteps = 0;
        _percentageOfCurrentStepFromAll = 0;

        _numberOfPointsNeeded = 0;
        _numberOfPointsDone = 0;
    }

    public void  NotifyPercentageComplete(GraphLayout layout) {
        // Zero points needed gives 0/0 in float, so the result is NaN and the int cast is
        // undefined; call SetPointEstimation with a positive count before notifying.
        float percentageAll =
            _percentageOfPreviousSteps +
            _percentageOfCurrentStepFromAll * _numberOfPointsDone / _numberOfPointsNeeded;
        layout.IncreasePercentageComplete((int) percentageAll);
    }

    /// Estimates the number of steps needed for the given algorithm.
    public void  SetStepEstimation(int numberOfStepsNeeded) {
        if (numberOfStepsNeeded > 0) {
            // Rescales the finished share to the new step count: 40 percent done over 4 steps
            // becomes 40*4/5 = 32 percent when the estimate grows to 5. Non-positive counts are
            // ignored.
            _percentageOfPreviousSteps *= _numberOfStepsNeeded / (float) numberOfStepsNeeded;
            _numberOfStepsNeeded = numberOfStepsNeeded;
        }
    }

    public void  IncrementStepEstimation(int delta) {
        SetStepEstimation(_numberOfStepsNeeded + delta);
    }

    public void  SetPointEstimation(int numberOfPointsNeeded) {
        _numberOfPointsNeeded = numberOfPointsNeeded;
    }

    public void  IncrementPointEstimation(int delta) {
        _numberOfPointsNeeded += delta;
    }

    /// A algorithm decides to start a new step, and estimates its
    /// percentage of all steps and the frequency of percentage calculation.
    public void  StartStep(float percentageOfStep, int pointsOfStep) {
        _numberOfStepsDone++;
        _percentageOfPreviousSteps += _percentageOfCurrentStepFromAll;
        // If a step starts past the estimate, the estimate grows by one so the finished share
        // keeps shrinking instead of passing the total.
        if (_numberOfStepsDone >= _numberOfStepsNeeded) {
            SetStepEstimation(_numberOfStepsNeeded + 1);
        }
        _percentageOfCurrentStepFromAll = percentageOfStep;
        SetPointEstimation(pointsOfStep);
        _numberOfPointsNeeded = pointsOfStep;
        _numberOfPointsDone = 0;
    }

    /// <summary>
    /// Unlike StartStep, the step count is not extended here, so the last step may run past the
    /// estimate without rescaling.
    /// </summary>
    public void  StartFinalStep(float percentageOfStep, int pointsOfStep) {
        _numberOfStepsDone++;
        _percentageOfPreviousSteps += _percentageOfCurrentStepFromAll;
        _percentageOfCurrentStepFromAll = percentageOfStep;
        SetPointEstimation(pointsOfStep);
        _numberOfPointsDone = 0;
    }

    /// <summary>
    /// Adds the share of the current step without starting a new one, so afterwards the finished
    /// share holds every step.
    /// </summary>
    public void  StopAll() {
        _numberOfStepsDone++;
        _percentageOfPreviousSteps += _percentageOfCurrentStepFromAll;
    }

    public void  AddPoints(int delta) {
        _numberOfPointsDone += delta;

        // Points done are capped at the estimate, so the current step never reports more than its
        // own share.
        if (_numberOfPointsDone > _numberOfPointsNeeded) {
            _numberOfPointsDone = _numberOfPointsNeeded;
        }
    }

    public int GetPoints() {
        return _numberOfPointsDone;
    }
	
}

}
