using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Defines a dice roll system. Allows you to define different possible outcomes and their weight
/// (a measure of "heaviness"). The heavier it is, the more times the outcome gets rolled compared
/// to the other possible outcomes. The outcomes can be any kind of objects.
/// </summary>
/// <example>
/// 
/// This example demonstrates how to use this class.
/// 
/// <code>
/// DiceRoll<string> supply = new DiceRoll<string>();
/// supply.AddOutcome(1f, "Food"); // food is the lightest outcome, thus it will appear the least frequently
/// supply.AddOutcome(50f, "Guns"); // having a weight of 50, guns will appear often
/// supply.Roll(); // returns Food or Guns
/// </code>
/// 
/// </example>
/// <typeparam name="T">The type of the objects that represent the outcome.</typeparam>
public class DiceRoll<T> : IEnumerable<KeyValuePair<float, T>>
{
	/// <summary>
	/// Both lists are exposed directly; only AddOutcome and SetOutcomeWeight keep weightsSum in
	/// step with them.
	/// </summary>
	public List<float> Weights { get { return this.weights; } }
	public List<T> Outcomes { get { return this.outcomes; } }
	
	private List<float> weights;
	private List<T> outcomes;
	private float weightsSum;
	
	public DiceRoll()
	{
		this.weights = new List<float>();
		this.outcomes = new List<T>();
	}
	
	IEnumerator IEnumerable.GetEnumerator()
	{
		return ((IEnumerable<KeyValuePair<float, T>>)this).GetEnumerator();
	}
	
	/// <summary>
	/// Enumerates a snapshot pairing weights[i] with outcomes[i]; the two lists always grow
	/// together.
	/// </summary>
	IEnumerator<KeyValuePair<float, T>> IEnumerable<KeyValuePair<float, T>>.GetEnumerator()
	{
		var list = new List<KeyValuePair<float, T>>(this.outcomes.Count);
		for (int i = 0; i < this.outcomes.Count; i++)
		{
			list.Add(new KeyValuePair<float, T>(this.weights[i], this.outcomes[i]));
		}
		
		return list.GetEnumerator();
	}
	
	public void Add(float weight, T outcome)
	{
		this.AddOutcome(weight, outcome);
	}
	
	public void AddOutcome(float weight, T outcome)
	{
		// Zero or negative weights are rejected so every outcome covers a positive range.
		if (weight <= 0.0f)
		{
			throw new ArgumentException("weight must not be <= 0.0");
		}
		
		this.weights.Add(weight);
		this.outcomes.Add(outcome);
		this.weightsSum += weight;
	}
	
	public void SetOutcomeWeight(float weight, T outcome)
	{
		if (weight <= 0.0f)
		{
			throw new ArgumentException("weight must not be <= 0.0");
		}
		
		// With duplicate outcomes only the first match is changed.
		int index = this.outcomes.IndexOf(outcome);
		if (index == -1)
		{
			throw new ArgumentException("outcome not found");
		}
		
		this.weights[index] = weight;
		// The sum is rebuilt from every weight rather than adjusted by the difference.
		this.weightsSum = 0;
		
		for (int i = 0; i < this.weights.Count; i++)
		{
			this.weightsSum += this.weights[i];
		}
	}
	
	/// <summary>
	/// Gets a random outcome based on the weights defined with AddOutcome()
	/// </summary>
	public T Roll()
	{
		if (this.weights.Count == 0)
		{
			throw new Exception("no outcomes added!");
		}
		
		// Walks cumulative ranges. E.g. weights 1 and 50: value in [0,1] picks the first, (1,51]
		// the second.
		float value = UnityEngine.Random.value*this.weightsSum;
		float sumTemp = 0;
		
		for (int i = 0; i < this.weights.Count; i++)
		{
			if (value <= sumTemp+this.weights[i])
				return this.outcomes[i];
			
			sumTemp += this.weights[i];
		}
		
		// Fallback for float rounding leaving value just above the final cumulative sum.
		return this.outcomes[this.outcomes.Count-1];
	}
}

public static class DiceRollExtensions
{
	/// <summary>
	/// On an empty DiceRoll the index is -1 and the list indexer throws.
	/// </summary>
	public static T GetLastOutcome<T>(this DiceRoll<T> diceRoll)
	{
		List<T> outcomes = diceRoll.Outcomes;
		return outcomes[outcomes.Count-1];
	}
}
