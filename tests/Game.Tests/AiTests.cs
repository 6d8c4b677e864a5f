using System.Collections.Generic;
using Host;
using UnityEngine;
using Xunit;
using static Game.Tests.MatchTests;

namespace Game.Tests
{
    /// <summary>The bot: it plays on its own, takes its preset by level and adapts to the last result.</summary>
    public class AiTests : GameTest
    {
        private static EnemyAI Bot => Object.FindObjectOfType<EnemyAI>();
        private static CharacterAIPresetScriptableObject Preset => Bot.Get<CharacterAIPresetScriptableObject>("aiConfig");

        [Fact]
        public void TheBotRunsToTheBallHitsItAndRaisesItsGoalBlocker()
        {
            StartMatch();
            Ball ball = Object.FindObjectOfType<Ball>();
            Assert.True(Engine.RunUntil(() => ball.GetComponent<Rigidbody2D>().velocity.x < -1, 10), "the bot never hit the ball");
            Assert.True(Bot.transform.position.x < 4, "the bot did not run to the ball");

            // Two goals against the player arm the goal blocker; with a preset that always uses it, it rises.
            Bot.enabled = false;
            Bot.GetComponent<Movement>().StopMove();
            Preset.useItemProbability = 1;
            Bot.UpdateTreesNodesValues();
            DropBall(-16);
            DropBall(-16);
            Bot.enabled = true;
            Assert.True(Engine.RunUntil(() => GameHost.Find("RightGoalBlocker") != null, 3), "no goal blocker");
        }

        [Fact]
        public void ThePresetFollowsTrophiesAndTheErrorTheLastResult()
        {
            // 900 trophies (mod 4) and a level 1 bot: (1 + 4) / 2 = 2.5, rounded to even, is level 2.
            StartMatch(() => PlayerPrefs.SetInt("Trophy", 900));
            Assert.Equal(2, Preset.level);
            Assert.Equal(0.7f, Preset.attackErrorPercentage, 3);

            // A won match makes the next bot sharper: less error, a shorter cooldown; wins add up.
            void WinAndPlayAgain()
            {
                Assert.True(Engine.RunUntil(() => GameHost.Find("Begining") == null && Time.timeSinceLevelLoad > 2, 10), "the match did not start");
                Bot.enabled = false;
                Bot.GetComponent<Movement>().StopMove();
                DropBall(8);
                Object.FindObjectOfType<ScoreBoard>().SetTimer(1);
                Assert.True(Engine.RunUntil(() => GameHost.Find("Continue") != null, 3));
                Click("Continue");
                Assert.True(Engine.RunUntil(() => GameHost.Scene() == Scenes.MainMenu, 5));
                GameHost.Wait(3);
                Click("Play");
                Assert.True(Engine.RunUntil(() => GameHost.Scene() == Scenes.Match, 10), "no next match");
                GameHost.Wait(1);
            }
            WinAndPlayAgain();
            Assert.Equal(0.65f, Preset.attackErrorPercentage, 3);
            Assert.Equal(1.3f, Preset.attackCooldown, 3);
            WinAndPlayAgain();
            Assert.Equal(0.6f, Preset.attackErrorPercentage, 3);
            Assert.Equal(1.2f, Preset.attackCooldown, 3);
        }

        private sealed class Leaf : Node
        {
            private readonly NodeState m_State;
            public int evaluations;
            public Leaf(NodeState state) { m_State = state; }
            public override NodeState Evaluate(object arg) { evaluations++; return m_State; }
        }

        [Fact]
        public void SequencesAndSelectorsPassOnSuccessFailureAndRunning()
        {
            Leaf running = new Leaf(NodeState.RUNNING), fail = new Leaf(NodeState.FAILURE), after = new Leaf(NodeState.SUCCESS);
            // A sequence goes on past a running child, stops at the first failure.
            Assert.Equal(NodeState.FAILURE, new Sequence(new List<Node> { running, fail, after }).Evaluate(null));
            Assert.Equal(0, after.evaluations);
            Assert.Equal(NodeState.RUNNING, new Sequence(new List<Node> { running, after }).Evaluate(null));
            Assert.Equal(NodeState.SUCCESS, new Sequence(new List<Node> { after }).Evaluate(null));
            // A selector skips failures and stops at the first child that runs or succeeds.
            Assert.Equal(NodeState.RUNNING, new Selector(new List<Node> { fail, running, after }).Evaluate(null));
            Assert.Equal(2, after.evaluations);
            Assert.Equal(NodeState.FAILURE, new Selector(new List<Node> { fail, fail }).Evaluate(null));
        }
    }
}
