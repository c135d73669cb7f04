/*
 * Phones.Run starts a fresh in-process server and boots a phone the first time its letter appears,
 * and the asserts match substrings of what show printed. Script lines are a phone letter with a
 * command, "wait n" for n frames on every phone, or "server up" and "server down". Each frame
 * moves the stub clock by 1/60 s, so "wait 60" is one second.
 */
using Xunit;

// Each test drives phones through the example's command script, as a player would, and reads what show printed.
public class JobTests {
	// Ann hosts room r1 and Bob joins it.
	const string Room = "A name Ann\nB name Bob\nwait 10\nA host r1\nwait 2\nB join r1\nwait 10\n";

	[Fact]
	public void ConnectFailsWhileTheServerIsDownAndHostConnectsAgain () {
		// While the server is down its Connect returns 0, so the client sends
		// OnFailedToConnectToPhoton; the second show expects success after hosting with the server
		// up.
		string shown = Phones.Run("server down\nA name Ann\nwait 90\nA show\nserver up\nA host r1\nwait 90\nA show\n");
		Assert.Contains("A: message \"Connection Failed!\"", shown);
		Assert.Contains("A: message \"Connection Successful!\"", shown);
	}

	[Fact]
	public void HostRefusesABlankOrTakenNameAndOpensTheRoom () {
		// "A host" with no name sets an empty room name; B hosting r1 while A's room exists gets
		// OnPhotonCreateRoomFailed from the server.
		string shown = Phones.Run("A name Ann\nB name Bob\nwait 10\nA host\nwait 90\nA show\nA host r1\nwait 130\nA show\nB host r1\nwait 90\nB show\n");
		Assert.Contains("A: message \"Room name cannot be blank!\" alpha 0.82 | panel menu", shown);
		Assert.Contains("A: message \"Waiting for Players\\nPress Start to Begin\" alpha 0.87 | panel game | start on", shown);
		Assert.Contains("B: message \"Room name already exists!\" alpha 0.79 | panel menu", shown);
	}

	[Fact]
	public void JoinFindsAPrivateRoomByNameOnly () {
		// B's join of r2 fails because no room has that name; after joining private r1 by name, B
		// is not the room's first player, so start is off.
		string shown = Phones.Run("A name Ann\nB name Bob\nA private\nwait 10\nA host r1\nB join r2\nwait 90\nB show\nB join r1\nwait 5\nB show\n");
		Assert.Contains("B: message \"Room name not found!\" alpha 0.61 | panel menu", shown);
		Assert.Contains("| panel game | start off", shown);
	}

	[Fact]
	public void MenuMeterColoursAJoltAndFadesBack () {
		// A tilts through acceleration and B through the axes that the keys command sets, and both
		// show the same colour; 200 frames later A's meter is back to green.
		string shown = Phones.Run("A name Ann\nB name Bob\nwait 1\nA tilt 0 0.5 0\nB keys 0 0.5\nwait 1\nA show\nB show\nwait 200\nA show\n");
		Assert.Contains("A: message \"\" alpha 1.00 | panel menu | start on | me 0.99 1.00 0.00", shown);
		Assert.Contains("B: message \"\" alpha 1.00 | panel menu | start on | me 0.99 1.00 0.00", shown);
		Assert.Contains("A: message \"Connection Successful!\" alpha 0.11 | panel menu | start on | me 0.00 1.00 0.00", shown);
	}

	[Fact]
	public void OfflineRoundRunsAloneAndAKnockOutTurnsStartOn () {
		// The full tilt gives the bell, the buzzer and one vibration; the next show, with sounds
		// cleared, shows Color.gray, 0.5 0.5 0.5.
		string shown = Phones.Run("A offline\nwait 1\nA start\nA tilt 0 1 0\nwait 2\nA show\nwait 300\nA show\nA start\nwait 2\nA tilt 0 0.2 0\nwait 2\nA show\n");
		Assert.Contains("| panel game | start on | me 1.00 0.01 0.00 | sounds bell,buzzer | vibrations 1", shown);
		Assert.Contains("| panel game | start on | me 0.50 0.50 0.50 | sounds - |", shown);
		// The next round starts from a calm meter, so a smaller jolt warns.
		Assert.Contains("| panel game | start off | me 1.00 0.10 0.00 | sounds bell | vibrations 1", shown);
	}

	[Fact]
	public void StartWaitsAloneAndRingsTheBellOnEveryPhone () {
		string shown = Phones.Run("A name Ann\nB name Bob\nwait 10\nA host r1\nwait 2\nA start\nwait 80\nA show\nB join r1\nwait 10\nA start\nwait 2\nA show\nB show\n");
		Assert.Contains("A: message \"Waiting for Players\" alpha 0.69 | panel game | start on | me 0.00 1.00 0.00 | sounds - |", shown);
		Assert.Contains("A: message \"Waiting for Players\" alpha 0.56 | panel game | start off | me 0.00 1.00 0.00 | sounds bell |", shown);
		Assert.Contains("B: message \"Connection Successful!\" alpha 0.56 | panel game | start off | me 0.00 1.00 0.00 | sounds bell |", shown);
	}

	[Fact]
	public void WarningFlashesForFourSecondsThenPlayGoesOnToAKnockOut () {
		// A 0.8 tilt warns with the bell and one vibration; 300 frames on, the meter has eased to
		// 0.81 with no new sound, then a negative tilt brings the buzzer.
		string shown = Phones.Run("A offline\nwait 1\nA start\nA tilt 0 0.8 0\nwait 2\nA show\nwait 300\nA show\nA tilt 0 -0.3 0\nwait 2\nA show\n");
		Assert.Contains("| start off | me 1.00 0.97 0.00 | sounds bell | vibrations 1 |", shown);
		Assert.Contains("| start off | me 1.00 0.81 0.00 | sounds - | vibrations 0 |", shown);
		Assert.Contains("| start on | me 1.00 0.00 0.00 | sounds buzzer | vibrations 1 |", shown);
	}

	[Fact]
	public void LastPlayerLeftWinsOnEveryPhoneAndTheMessageStays () {
		// Bob's full tilt leaves Ann the last player; each phone shows the other's box at y 60,
		// Bob's grey on A and Ann's green on B.
		string shown = Phones.Run(Room + "A start\nwait 2\nB tilt 0 1 0\nwait 60\nA show\nB show\nwait 300\nA show\nA start\nwait 30\nA show\n");
		Assert.Contains("A: message \"Ann Wins!\" alpha 1.00 | panel game | start on | me 0.00 1.00 0.00 | sounds bell,victory |", shown);
		Assert.Contains("A: box \"Bob\" at 60 colour 0.50 0.50 0.50", shown);
		Assert.Contains("B: message \"Ann Wins!\" alpha 1.00 | panel game | start off | me 1.00 0.23 0.00 | sounds bell,buzzer |", shown);
		Assert.Contains("B: box \"Ann\" at 60 colour 0.00 1.00 0.00", shown);
		Assert.Contains("A: message \"Ann Wins!\" alpha 1.00 | panel game | start on | me 0.00 1.00 0.00 | sounds - |", shown);
		// The next round goes on: Bob's level from the last round does not end it at once.
		Assert.Contains("A: message \"Ann Wins!\" alpha 0.60 | panel game | start off | me 0.00 1.00 0.00 | sounds bell |", shown);
	}

	[Fact]
	public void BoxesStackDownFollowTheirMeterAndGreyWhenGone () {
		// A's boxes run Bob at 60 and then Cat at 30, in join order; after Bob's tilt and Cat's
		// back, Bob's box takes his meter colour and Cat's turns grey.
		string shown = Phones.Run(Room + "C name Cat\nwait 10\nC join r1\nwait 10\nA show\nB tilt 0 0.6 0\nwait 2\nC back\nwait 5\nA show\n");
		Assert.Contains("A: box \"Bob\" at 60 colour 0.00 1.00 0.00\nA: box \"Cat\" at 30 colour 0.00 1.00 0.00", shown);
		Assert.Contains("A: box \"Bob\" at 60 colour 1.00 0.83 0.00\nA: box \"Cat\" at 30 colour 0.50 0.50 0.50", shown);
	}

	[Fact]
	public void JoiningDuringARoundPlaysAndDuringTheMenuWaits () {
		string shown = Phones.Run(Room + "B tilt 0 1 0\nwait 3\nB show\nA start\nwait 2\nC name Cat\nwait 10\nC join r1\nwait 10\nC tilt 0 1 0\nwait 3\nC show\n");
		Assert.Contains("B: message \"Connect\" alpha 1.00 | panel game | start off | me 1.00 0.02 0.00 | sounds - |", shown);
		Assert.Contains("C: message \"Connec\" alpha 1.00 | panel game | start off | me 1.00 0.27 0.00 | sounds buzzer |", shown);
	}

	[Fact]
	public void LeavingCountsAsOutAndTheNewMasterGetsStart () {
		// B's back leaves the room mid-round, so Ann wins and B is in the menu with no boxes; in
		// the second run Ann leaves, and Bob, now first in the player list, gets start on.
		string shown = Phones.Run(Room + "A start\nwait 2\nB back\nwait 100\nA show\nB show\n");
		Assert.Contains("A: message \"Ann Wins!\" alpha 1.00 | panel game | start on |", shown);
		Assert.Contains("B: message \"Connection Successful!\" alpha 0.40 | panel menu | start off |", shown);
		Assert.DoesNotContain("B: box", shown);
		Assert.Contains("B: message \"Connecti\" alpha 1.00 | panel game | start on |", Phones.Run(Room + "A back\nwait 5\nB show\n"));
	}

	[Fact]
	public void BackQuitsOutsideAGameAndLeavesAnOfflineGame () {
		string shown = Phones.Run("A name Ann\nwait 1\nA back\nwait 1\nA show\nB offline\nwait 1\nB back\nwait 1\nB show\nC name Cat\nwait 10\nB host r1\nwait 2\nC join r1\nwait 10\nB start\nwait 2\nC show\n");
		Assert.Contains("A: message \"\" alpha 1.00 | panel menu | start on | me 0.00 1.00 0.00 | sounds - | vibrations 0 | quit yes", shown);
		Assert.Contains("B: message \"\" alpha 0.98 | panel menu | start on | me 0.00 1.00 0.00 | sounds - | vibrations 0 | quit no", shown);
		// After offline play, a hosted round starts on the other phones too.
		Assert.Contains("C: message \"Connect\" alpha 1.00 | panel game | start off | me 0.00 1.00 0.00 | sounds bell |", shown);
	}

	[Fact]
	public void ServerDownCleansUpTheGame () {
		// Server down sends a drop to every phone, so both show Connection Lost in the menu and no
		// box line remains.
		string shown = Phones.Run(Room + "server down\nwait 60\nA show\nB show\n");
		Assert.Contains("A: message \"Connection Lost!\" alpha 0.85 | panel menu | start on |", shown);
		Assert.Contains("B: message \"Connection Lost!\" alpha 0.85 | panel menu | start off |", shown);
		Assert.DoesNotContain("box", shown);
	}

	[Fact]
	public void MessageTypesOutAndThenFades () {
		// At 20 characters a second and 1/60 s a frame, the typewriter adds one character every
		// three frames, so 30 frames show at most ten characters; 200 frames later the full text
		// is out and fading.
		string shown = Phones.Run("A name Ann\nwait 30\nA show\nwait 200\nA show\n");
		Assert.Contains("A: message \"Connectio\" alpha 1.00", shown);
		Assert.Contains("A: message \"Connection Successful!\" alpha 0.07", shown);
	}
}
