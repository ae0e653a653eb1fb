using System;
using System.Collections;

namespace ILOG.Diagrammer.GraphLayout.Internal.SLLayout
{
	/// <summary>
	/// Base class for combinatorial optimization problem.
	/// </summary>
	internal abstract class CombinatorialOptimization
	{

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="variables">Collection of variables.</param>
		internal CombinatorialOptimization(ArrayList variables)
		{
			// Each variable gets one slot in _variants, indexed like _variables; the list size is
			// fixed here.
			if(variables == null) throw new ArgumentException("variables cannot be null");
			_variables = variables;
			_variants = new int[_variables.Count];
		}

		/// <summary>
		/// Executes the optimization.
		/// Sub-classes are responsible to implement this method.
		/// </summary>
		public abstract void Optimize();

		/// <summary>
		/// Applies the variant variant to the variable variable at index indexVariable.
		/// Sub-classes are responsible to implement this method.
		/// </summary>
		/// <param name="variable">The variable whose variant is to be applied.</param>
		/// <param name="variableIndex">The index of the variable in the collection.</param>
		/// <param name="variant">The variant to apply.</param>
		/// <returns>true if a change was applied, false otherwise.</returns>
		protected internal abstract bool ApplyVariant(Object variable, int variableIndex, int variant);
		
		/// <summary>
		/// Gets the number of variant for this variable.
		/// Sub-classes are responsible to implement this method.
		/// </summary>
		/// <param name="variable">The variable.</param>
		/// <returns>The number of variant for this variable.</returns>
		protected internal abstract int GetVariantsCount(Object variable);
		
		/// <summary>
		/// Gets the cost associated with the current state of this variable.
		/// Sub-classes are responsible to implement this method.
		/// </summary>
		/// <param name="variable">The variable.</param>
		/// <returns>The cost associated with the current state of this variable.</returns>
		protected internal abstract float GetCost(Object variable);
		
		/// <summary>
		/// Specifies an evaluation methods to tell wether the test variant (variant2) is to be preferred
		/// to the reference variant (variant1).
		/// By default this returns true if the cost of the test variant is lesser
		/// than the cost of the reference variant.
		/// Sub-classes can override this method to fine tune the way variants are being selected.
		/// </summary>
		/// <param name="variable">The variable being under processing.</param>
		/// <param name="variant1">The reference variant.</param>
		/// <param name="cost1">The cost associated with the reference variant.</param>
		/// <param name="variant2">The test variant.</param>
		/// <param name="cost2">The cost associated with the test variant.</param>
		/// <returns>True if the test variant is to be preferred to the reference variant.</returns>
		protected internal virtual bool IsBetterVariant(Object variable, int variant1, float cost1, int variant2, float cost2) {
			// Returns true when the test cost is lower, since lower costs are better.
			return cost2 < cost1;
		}
		
		/// <summary>
		/// This method tells wether the max cost is reach and the optimization can be stopped.
		/// This method is used to speed up the iteration over variants when an optimal cost is reached.
		/// The optimal cost is reached if cost &lt;= 0.
		/// </summary>
		/// <param name="cost">The cost to test.</param>
		/// <returns>True if the cost is considered optimal, false otherwise.</returns>
		protected internal bool IsOptimalCost(float cost) {
			// Zero or negative cost counts as optimal, letting the search stop trying further
			// variants.
			return cost <= 0;
		}
			
		/// <summary>
		/// Sets the variant for the variable whose index is indexVariable.
		/// </summary>
		/// <param name="indexVariable">The index of the variable whose variant is to be set.</param>
		/// <param name="variant">The variant to set.</param>
		protected internal void SetVariant(int indexVariable, int variant)
		{
			_variants[indexVariable] = variant;
		}
		
		/// <summary>
		/// Gets the variant for the variable whose index is indexVariable.
		/// </summary>
		/// <param name="indexVariable">The index of the variable for which the variant is to be get.</param>
		/// <returns>The variant for the variable whose index is indexVariable.</returns>
		protected internal int GetVariant(int indexVariable)
		{
			return _variants[indexVariable];
		}
		
		protected internal ArrayList _variables;
		protected internal int[] _variants;
	}
}
