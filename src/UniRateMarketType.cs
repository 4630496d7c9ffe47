/*
 * Two app market choices: GooglePlay is 0, AmazonAppstore is 1.
 */
using UnityEngine;

	public enum UniRateMarketType
	{
		GooglePlay,
        AmazonAppstore
    }
