/*
 * Checks the command dispatcher through two CommandTable instances. One is built by default; the
 * other is built from this assembly, so it holds TestOptions. TestOptions declares a two-word
 * name, a one-word alias, a parameter count from 1 to 6, three known options, and log concealment
 * for -p and position 2. Its ParseParams stores what it received in the static Last, so a test can
 * read the parsed parameters and options after Ssc.Run returns. The tests cover command lookup,
 * help, argument counts, option splitting, duplicate options, refusal messages, job ids and log
 * masking.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>A command of this test assembly: keeps what the dispatcher hands it.</summary>
    [Command("test options", Help = "COMMANDShowUserAccount", Description = "TargetShowUserAccount")]
    [Command("testoptions", Alias = "test options")]
    [CommandConstants(MinParamNumber = 1, MaxParamNumber = 6, Options = new[] { "-p", "-name", "-all" })]
    [ConcealLog(Options = new[] { "-p" }, Locations = new[] { 2 })]
    [UcConnection(Inhibit = true)]
    internal class TestOptions : CommandBase
    {
        // Last is overwritten by every run, so a test must read it right after its own Ssc.Run.
        // The "console" collection makes xUnit run these classes one at a time rather than in
        // parallel.
        public static TestOptions Last;

        public string[] Params;

        public Dictionary<string, string[]> Options;

        protected override bool ParseParams(string[] args)
        {
            Last = this;
            this.Params = this.CommandParams;
            this.Options = this.OptionParamTable;
            // Setting ParameterCheckErrorString and returning false makes Ssc.Run fail with
            // exactly that text, as ARefusedParameterShowsTheCommandsMessage checks.
            if (this.CommandParams[0] == "bad")
            {
                this.ParameterCheckErrorString = "bad parameter";
                return false;
            }
            return true;
        }

        protected override string Invoke()
        {
            // Only the first parameter "job" yields the id "JOB-1", which the dispatcher prints.
            // Any other first parameter returns null, and the run still succeeds.
            return this.CommandParams[0] == "job" ? "JOB-1" : null;
        }
    }

    [Collection("console")]
    public class DispatcherTests
    {
        private readonly CommandTable ssc = new CommandTable();

        /// <summary>
        /// Built from this assembly, so "test options" and "testoptions" resolve to TestOptions.
        /// </summary>
        private readonly CommandTable test = new CommandTable(typeof(DispatcherTests).Assembly);

        [Fact]
        public void WordsAndAliasesFindTheirCommandLongestFirst()
        {
            int words;
            // "delete smartgroup" names the command with two tokens, reported through words, which
            // leaves "g1" as the first parameter.
            Assert.Equal("DeleteSmartGroup", ssc.Find(new[] { "delete", "smartgroup", "g1" }, out words).Name);
            Assert.Equal(2, words);
            // Matching ignores case, and "REMOVE SmartGroup" reaches the same command as "delete
            // smartgroup".
            Assert.Equal("DeleteSmartGroup", ssc.Find(new[] { "REMOVE", "SmartGroup" }, out words).Name);
            Assert.Equal("DeleteSmartGroup", ssc.Find(new[] { "delsmartgroup", "g1" }, out words).Name);
            Assert.Equal(1, words);
            // The longest run of command words wins: "startup collect mode" takes three tokens and
            // leaves "on" as a parameter.
            Assert.Equal("StartUpCollectMode", ssc.Find(new[] { "startup", "collect", "mode", "on" }, out words).Name);
            Assert.Equal(3, words);
            // A leading command word on its own is not a command, so "delete" returns null.
            Assert.Null(ssc.Find(new[] { "delete" }, out words));
        }

        [Fact]
        public void UnknownCommandFails()
        {
            string output, error;
            Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "no", "such", "command", "x"));
            // The NotFound message names only "no such command", not the trailing "x".
            Assert.Equal(string.Format(Resource.NotFound, "Command", "no such command"), error.Trim());
        }

        [Fact]
        public void HelpListsThePrimaryCommandsAndShowsOneCommandsUsage()
        {
            string output, error;
            Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "help"));
            string[] lines = output.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            // The general help shows the primary spelling "delete smartgroup" with its Target
            // description, and the alias "delsmartgroup" is not listed.
            Assert.Contains(lines, l => l.StartsWith("delete smartgroup ", StringComparison.Ordinal) && l.Contains(Resource.ResourceManager.GetString("TargetDeleteSmartGroup")));
            Assert.DoesNotContain(lines, l => l.StartsWith("delsmartgroup", StringComparison.Ordinal));

            // Help on an alias prints the COMMAND usage string of the command it stands for.
            Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "help", "delsmartgroup"));
            Assert.Equal(Resource.ResourceManager.GetString("COMMANDDeleteSmartGroup"), output.Trim());

            // "help delete" fails because "delete" alone names no command, as in the Find test.
            Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "help", "delete"));
        }

        [Fact]
        public void TheNumberOfParametersIsCheckedBeforeTheServerIsReached()
        {
            string output, error;
            // show user takes none; no management server runs here, so reaching it would fail otherwise.
            Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "show", "user", "someone"));
            Assert.Equal(Resource.ParameterNumberError, error.Trim());
            // "test options" with no parameters is below MinParamNumber = 1, so it fails with the
            // same ParameterNumberError as show user.
            Assert.Equal(Program.Error, Ssc.Run(test, out output, out error, "test", "options"));
            Assert.Equal(Resource.ParameterNumberError, error.Trim());
        }

        [Fact]
        public void ACommandFailsWhenTheManagementServerCannotBeReached()
        {
            string output, error;
            // This class creates no ManagementServer, so show license must fail with some error
            // text and write nothing to output.
            Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "show", "license"));
            Assert.NotEqual(string.Empty, error.Trim());
            Assert.Equal(string.Empty, output);
        }

        [Fact]
        public void ParametersComeBeforeOptionsAndEachOptionTakesTheTokensUpToTheNext()
        {
            string output, error;
            // Option names match without case, so "-NAME" is stored under "-name". An option takes
            // the tokens after it up to the next option, so "-all" at the end gets an empty array.
            Assert.Equal(Program.Success, Ssc.Run(test, out output, out error, "testoptions", "a", "b", "-NAME", "x", "y", "-all"));
            Assert.Equal(new[] { "a", "b" }, TestOptions.Last.Params);
            Assert.Equal(new[] { "x", "y" }, TestOptions.Last.Options["-name"]);
            Assert.Empty(TestOptions.Last.Options["-all"]);

            // An option that the command does not declare is kept, so the command can report it.
            Assert.Equal(Program.Success, Ssc.Run(test, out output, out error, "test", "options", "a", "-zz", "1"));
            Assert.Equal(new[] { "1" }, TestOptions.Last.Options["-zz"]);
        }

        [Fact]
        public void AnOptionGivenTwiceFails()
        {
            string output, error;
            // "-p" and "-P" count as the same option, and DuplicateSpecify is formatted with both
            // spellings as typed.
            Assert.Equal(Program.Error, Ssc.Run(test, out output, out error, "test", "options", "a", "-p", "1", "-P", "2"));
            Assert.Equal(string.Format(Resource.DuplicateSpecify, "-p", "-P"), error.Trim());
        }

        [Fact]
        public void ARefusedParameterShowsTheCommandsMessage()
        {
            string output, error;
            Assert.Equal(Program.Error, Ssc.Run(test, out output, out error, "test", "options", "bad"));
            Assert.Equal("bad parameter", error.Trim());
        }

        [Fact]
        public void AJobIdIsShownWhenTheCommandDoesNotPoll()
        {
            string output, error;
            Assert.Equal(Program.Success, Ssc.Run(test, out output, out error, "test", "options", "job"));
            Assert.Equal("JOB-1", output.Trim());
        }

        [Fact]
        public void TheCommandLineIsLoggedWithConcealedValuesMasked()
        {
            string output, error;
            string marker = Guid.NewGuid().ToString("N");
            // marker is position 1 and "secret1" position 2, which Locations = {2} conceals;
            // "secret2" follows -p, which Options conceals; "-name visible" is not concealed.
            Assert.Equal(Program.Success, Ssc.Run(test, out output, out error, "test", "options", marker, "secret1", "-p", "secret2", "-name", "visible"));
            // The log collects earlier runs too, so only the last line carrying this run's unique
            // marker is examined.
            string log = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log", "ssc", "ssc1.log"))
                .Last(l => l.Contains(marker));
            // The logged command line lists the arguments after the command words, with each
            // concealed value replaced by four asterisks.
            Assert.Contains("[" + marker + " **** -p **** -name visible]", log);
            Assert.DoesNotContain("secret", log);
        }
    }
}
