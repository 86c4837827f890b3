/*
 * Builds the parking meter scene: a UI meter with a ticket button and a time button. Both the win
 * and the lose condition go only to BuyTicketButton.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	/// <summary>M13 Parking meter: press the time button as the instruction asks, then the ticket button.</summary>
	public static class ParkingMeter
	{
		[MicrogameScene("0081_ParkingMeter", Microgame.Category.Parking, "Pay the meter!")]
		static void Build()
		{
			Add<Camera>(Go("Main Camera", new Vector3(0, 0, -10)), c => { c.tag = "MainCamera"; c.orthographicSize = 5; });
			GameObject game = Go("Microgame");
			var win = Add<ManuallyTriggeredCondition>("WinCondition", game.transform);
			var lose = Add<ManuallyTriggeredCondition>("LoseCondition", game.transform);
			Transform meter = Ui("Meter", game.transform).transform;
			// The ticket button is made first so the time button's setup can reference it.
			var ticket = Add<BuyTicketButton>(Button("BuyTicketButton", meter, "Ticket").gameObject, t => { t.winCondition = win; t.loseCondition = lose; });
			// Assigning Add's result to ticket.buyTime links the two buttons both ways.
			ticket.buyTime = Add<BuyTimeButton>(Button("BuyTimeButton", meter, "Time").gameObject, t =>
			{
				t.buyTicket = ticket;
				// Two text fields on the meter are handed to the time button.
				t.startTime = Tmp("StartTime", meter);
				t.boughtTime = Tmp("BoughtTime", meter);
			});
			Add<InitiateMicrogameDifficultyAdjustables>(game);
			Add<MicrogamePlayer>(game, p =>
			{
				p.beats = 5;
				p.winConditions = new List<MicrogameCondition> { win };
				p.loseConditions = new List<MicrogameCondition> { lose };
				p.winGameEndDelay = p.loseGameEndDelay = 1;
			});
		}
	}
}
