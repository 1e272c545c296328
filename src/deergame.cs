/*
 * Runs a text adventure in the Small Basic text window in which the player, a deer, moves between
 * numbered scenes. _Main first repeats an opening prompt until ITCH is entered, then runs a scene
 * loop. In that loop each case prints its text, puts a comma-separated option list in the shared
 * field choices, calls choose, and uses the 1-based index that choose leaves in id to pick the
 * next scene. choices must be set before each call to choose, and id holds only the latest reply.
 * The hydrated flag carries state across scenes, so CarryOn can refuse to go on until Stream has
 * been visited.
 */
using Microsoft.SmallBasic.Library;

internal sealed class _SmallBasicProgram
{
	/// <summary>
	/// Set to 0 once before the game starts and to 1 in Stream; nothing resets it, so one drink
	/// lasts for the rest of the game.
	/// </summary>
	private static Primitive hydrated;

	/// <summary>
	/// Input to choose: option labels separated by commas, in uppercase so they can match the
	/// uppercased reply; the empty string means no options.
	/// </summary>
	private static Primitive choices;

	/// <summary>
	/// Output of choose: the 1-based index of the option typed, or 0 when the reply matches none.
	/// </summary>
	private static Primitive id;

	private static Primitive len;

	private static Primitive p;

	private static Primitive i;

	private static Primitive c;

	/// <summary>
	/// Filled by choose with indexes 1..n; entries left over from a longer earlier list are not
	/// cleared, but they are never read because the search starts at n.
	/// </summary>
	private static Primitive choice;

	private static Primitive n;

	private static Primitive a;

	private static Primitive u;

	internal static void _Main()
	{
		// Scene numbers used as switch labels; their values only need to be distinct.
		const int Start = 0;
		const int Forest = 1;
		const int Clearing = 2;
		const int Undergrowth = 3;
		const int Listen = 4;
		const int FoalNervous = 5;
		const int Full = 6;
		const int FoalBleats = 7;
		const int Nuzzle = 8;
		const int Foal = 9;
		const int Lick = 10;
		const int Deeper = 11;
		const int Stream = 12;
		const int DeeperAgain = 13;
		const int CarryOn = 14;

		Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.BeginProgram();
		hydrated = 0;
		// NOTHING and any unknown reply both show the prompt again; only ITCH (id 1) leaves this
		// loop.
		while (true)
		{
			TextWindow.WriteLine("You are a deer. Your nose is itchy.");
			TextWindow.WriteLine("What do you do?");
			choices = "ITCH,NOTHING";
			choose();
			if (Primitive.ConvertToBoolean(id == 1))
			{
				break;
			}
			if (Primitive.ConvertToBoolean(id == 2))
			{
				continue;
			}
			TextWindow.WriteLine("Invalid choice.");
		}
		int scene = Start;
		// No case leaves this loop, because each break only ends the switch, so play keeps cycling
		// through the scenes.
		while (true)
		{
			switch (scene)
			{
			// Start and Forest offer the same choices and differ only in the first line of text;
			// an invalid reply in either scene goes to Start.
			case Start:
				TextWindow.WriteLine("Your nose stops itching. :) You are in a forest. To the left is a clearing. The path to the right runs deeper into the forest.");
				TextWindow.WriteLine("Where do you go?");
				choices = "LEFT,RIGHT";
				choose();
				if (Primitive.ConvertToBoolean(id == 1))
				{
					scene = Clearing;
				}
				else if (Primitive.ConvertToBoolean(id == 2))
				{
					scene = Deeper;
				}
				else
				{
					TextWindow.WriteLine("Invalid choice.");
					scene = Start;
				}
				break;
			case Forest:
				TextWindow.WriteLine("You are in a forest. To the left is a clearing. The path to the right runs deeper into the forest.");
				TextWindow.WriteLine("Where do you go?");
				choices = "LEFT,RIGHT";
				choose();
				if (Primitive.ConvertToBoolean(id == 1))
				{
					scene = Clearing;
				}
				else if (Primitive.ConvertToBoolean(id == 2))
				{
					scene = Deeper;
				}
				else
				{
					TextWindow.WriteLine("Invalid choice.");
					scene = Start;
				}
				break;
			case Clearing:
				TextWindow.WriteLine("You turn left into a clearing. The sunlight feels pleasant on your antlers and fur. You hear a noise in the undergrowth.");
				TextWindow.WriteLine("Do you:");
				choices = "INVESTIGATE,LISTEN,GO_BACK";
				choose();
				if (Primitive.ConvertToBoolean(id == 1))
				{
					scene = Undergrowth;
				}
				else if (Primitive.ConvertToBoolean(id == 2))
				{
					scene = Listen;
				}
				else if (Primitive.ConvertToBoolean(id == 3))
				{
					scene = Forest;
				}
				else
				{
					// The scene is left unchanged here, so the same scene is shown again on the
					// next pass.
					TextWindow.WriteLine("Invalid choice.");
				}
				break;
			case Undergrowth:
				TextWindow.WriteLine("You don't find the source of the noise, but there is some tasty looking undergrowth..");
				TextWindow.WriteLine("Do you:");
				choices = "EAT,LEAVE";
				choose();
				if (Primitive.ConvertToBoolean(id == 1))
				{
					scene = Full;
				}
				else if (Primitive.ConvertToBoolean(id == 2))
				{
					scene = Foal;
				}
				else
				{
					TextWindow.WriteLine("Invalid choice.");
				}
				break;
			case Listen:
				TextWindow.WriteLine("You can't hear anything anymore, but you could still investigate the place where the sound was.");
				TextWindow.WriteLine("Do you want to:");
				choices = "INVESTIGATE,LEAVE";
				choose();
				if (Primitive.ConvertToBoolean(id == 1))
				{
					scene = Undergrowth;
				}
				else if (Primitive.ConvertToBoolean(id == 2))
				{
					scene = FoalBleats;
				}
				else
				{
					TextWindow.WriteLine("Invalid choise.");
				}
				break;
			case FoalNervous:
				TextWindow.WriteLine("The foal is nervous and eyes you with uncertainty as you approatch.");
				TextWindow.WriteLine("His eyes are deep brown.");
				TextWindow.WriteLine("Do you?");
				choices = "LICK,NUZZLE,PLAY";
				choose();
				if (Primitive.ConvertToBoolean(id == 1))
				{
					scene = Lick;
				}
				else if (Primitive.ConvertToBoolean(id == 2))
				{
					scene = Nuzzle;
				}
				else if (Primitive.ConvertToBoolean(id == 3))
				{
					TextWindow.WriteLine("The foal prances up and down. You're pretty sure he's imitating you.");
					TextWindow.WriteLine("Have a nice day.");
					scene = Full;
				}
				else
				{
					TextWindow.WriteLine("Invalid choise.");
				}
				break;
			// Full only waits for a line of input: with empty choices, choose prints a blank line,
			// reads the reply and sets id to 0, which is ignored.
			case Full:
				TextWindow.WriteLine("You feel full. You hear another noise behind you.");
				TextWindow.WriteLine("***press any enter to continue***");
				choices = "";
				choose();
				scene = Foal;
				break;
			case FoalBleats:
				TextWindow.WriteLine("The foal bleats at you but stays where he is.");
				TextWindow.WriteLine("Do you:");
				choices = "APPROACH,STAY_BACK";
				choose();
				if (Primitive.ConvertToBoolean(id == 1))
				{
					scene = FoalNervous;
				}
				else if (Primitive.ConvertToBoolean(id == 2))
				{
					scene = FoalBleats;
				}
				else
				{
					TextWindow.WriteLine("Invalid choise.");
				}
				break;
			// Nuzzle and Lick print their text and move on without asking for input.
			case Nuzzle:
				TextWindow.WriteLine("The foal jumps backwards as you try to nuzzle him.");
				TextWindow.WriteLine("Have a nice day.");
				scene = Foal;
				break;
			case Foal:
				TextWindow.WriteLine("You turn around to see a young foal. He bleats and you understand he means his name is Timothy.");
				TextWindow.WriteLine("Do you:");
				choices = "APPROACH,STAY_BACK";
				choose();
				if (Primitive.ConvertToBoolean(id == 1))
				{
					scene = FoalNervous;
				}
				else if (Primitive.ConvertToBoolean(id == 2))
				{
					scene = FoalBleats;
				}
				else
				{
					TextWindow.WriteLine("Invalid choise.");
				}
				break;
			case Lick:
				TextWindow.WriteLine("The foal lets you lick him, but doesn't move.");
				TextWindow.WriteLine("Have a nice day!");
				scene = Deeper;
				break;
			case Deeper:
				TextWindow.WriteLine("You move deeper into the woods. You become thirsty.");
				TextWindow.WriteLine("Do you look for a stream, carry on or go back?");
				choices = "FIND_STREAM,CARRY_ON,GO_BACK";
				choose();
				if (Primitive.ConvertToBoolean(id == 1))
				{
					scene = Stream;
				}
				else if (Primitive.ConvertToBoolean(id == 2))
				{
					scene = CarryOn;
				}
				else if (Primitive.ConvertToBoolean(id == 3))
				{
					scene = Forest;
				}
				else
				{
					TextWindow.WriteLine("Invalid choise.");
				}
				break;
			case Stream:
				// Set before the prompt, so it stays 1 even if the player then goes back.
				hydrated = 1;
				TextWindow.WriteLine("You find a stream and drink from it.");
				TextWindow.WriteLine("Carry on or go back?");
				choices = "CARRY_ON,GO_BACK";
				choose();
				if (Primitive.ConvertToBoolean(id == 1))
				{
					scene = CarryOn;
				}
				else if (Primitive.ConvertToBoolean(id == 2))
				{
					scene = DeeperAgain;
				}
				else
				{
					// In Stream and DeeperAgain an invalid reply goes to Foal instead of repeating
					// the scene.
					TextWindow.WriteLine("Invalid choise.");
					scene = Foal;
				}
				break;
			case DeeperAgain:
				TextWindow.WriteLine("You move deeper into the woods. You become thirsty.");
				TextWindow.WriteLine("Do you look for a stream, carry on or go back?");
				choices = "FIND_STREAM,CARRY_ON,GO_BACK";
				choose();
				if (Primitive.ConvertToBoolean(id == 1))
				{
					scene = Stream;
				}
				else if (Primitive.ConvertToBoolean(id == 2))
				{
					scene = CarryOn;
				}
				else if (Primitive.ConvertToBoolean(id == 3))
				{
					scene = Forest;
				}
				else
				{
					TextWindow.WriteLine("Invalid choise.");
					scene = Foal;
				}
				break;
			case CarryOn:
				// Until Stream has been visited, CarryOn sends the player to Forest without a
				// prompt; the inner break leaves only the switch.
				if (Primitive.ConvertToBoolean(hydrated == 0))
				{
					TextWindow.WriteLine("You are too thirsy to carry on.");
					TextWindow.WriteLine("You have to turn back.");
					scene = Forest;
					break;
				}
				TextWindow.WriteLine("You carry on into the woods but the trail leads back where you started..");
				TextWindow.WriteLine("You should go back.");
				// With a single option, only GO_BACK gives id 1, and any other reply shows CarryOn
				// again.
				choices = "GO_BACK";
				choose();
				if (Primitive.ConvertToBoolean(id == 1))
				{
					scene = Forest;
				}
				else
				{
					TextWindow.WriteLine("Invalid choise.");
				}
				break;
			}
		}
	}

	/// <summary>
	/// Splits choices at commas into choice[1..n], prints them as "A B or C", reads one line and
	/// sets id to the index of the matching label.
	/// </summary>
	internal static void choose()
	{
		len = Text.GetLength(choices);
		p = 1;
		i = 0;
		// p marks where the current label starts (1-based), and c becomes the position of the
		// comma that ends it. For "LEFT,RIGHT" (length 10), the comma after p=1 is at 5, so
		// choice[1] is the 4 characters "LEFT" and p becomes 6. From 6 no comma is found, so c
		// becomes 11, choice[2] is "RIGHT", and p becomes 12, which ends the loop with n=2.
		while (Primitive.ConvertToBoolean(p <= len))
		{
			// The index returned is relative to the substring that starts at p, and it is 0 when
			// no comma remains.
			c = Text.GetIndexOf(Text.GetSubTextToEnd(choices, p), ",");
			if (Primitive.ConvertToBoolean(c == 0))
			{
				// With no comma left, the label runs to the end, so the end is treated as a comma
				// just past the last character.
				c = len + 1;
			}
			else
			{
				// Converts the relative position back to a position in choices.
				c = c + p - 1;
			}
			i = i + 1;
			choice = Primitive.SetArrayValue(Text.GetSubText(choices, p, c - p), choice, i);
			p = c + 1;
		}
		n = i;
		i = 1;
		while (Primitive.ConvertToBoolean(i <= n))
		{
			TextWindow.Write(Primitive.GetArrayValue(choice, i));
			// Each label before the second-to-last is followed by a space, the second-to-last by "
			// or ", and the last by nothing; for LEFT,RIGHT this prints "LEFT or RIGHT".
			if (Primitive.ConvertToBoolean(i < n - 1))
			{
				TextWindow.Write(" ");
			}
			else if (Primitive.ConvertToBoolean(i == n - 1))
			{
				TextWindow.Write(" or ");
			}
			i = i + 1;
		}
		TextWindow.WriteLine("");
		a = TextWindow.Read();
		// Uppercasing makes the match ignore case; spaces are not trimmed, so " left" matches
		// nothing.
		u = Text.ConvertToUpperCase(a);
		id = n;
		// Searches downward from n and stops at the first equal label or at 0. An unmatched reply,
		// or any reply when n is 0, leaves id at 0, and with duplicate labels the higher index
		// wins.
		while (Primitive.ConvertToBoolean(Primitive.op_And(Primitive.GetArrayValue(choice, id) != u, 0 < id)))
		{
			id = id - 1;
		}
	}
}
