// The characters' state machine and movement (issue 3): a real INVState run by the reflection
// dispatch of StateMachineBehaviourEx, and NVAgentBehaviour walking through its NavMeshAgent.
using UnityEngine;
using Xunit;

public class AgentTests : HostTest
{
    [Fact]
    public void ArrivingWalksThePlayerThroughItsAgentToTheMarkThenHandsOnToTheNextState()
    {
        Boot();
        Cmd("click SignUp_Button");
        Cmd("wait 5");
        Cmd("click SkipComic");
        for (int i = 0; i < 300 && GameObject.Find("Player") == null; i++) Engine.Frame();
        NVCharacterBehaviour player = GameObject.Find("Player").GetComponent<NVCharacterBehaviour>();
        Vector3 start = player.transform.position;
        for (int i = 0; i < 300 && player.CurrentState != NVAgentBehaviour.AgentState.Arriving; i++) Engine.Frame();
        Assert.Equal(INVState.AgentState.Start, player.GetComponent<Arriving>().currentState);
        Engine.Frame();
        Assert.True(player.Agent.velocity.magnitude > 0f);

        Cmd("wait 6");
        Vector3 mark = GameObject.Find("_ARRIVE").transform.position;
        Assert.True(Vector3.Distance(start, mark) > 3f);
        Assert.True(Vector3.Distance(player.transform.position, mark) <= 1f);
        Assert.Equal(NVAgentBehaviour.AgentState.Attention, player.CurrentState);
        Assert.False(player.GetComponent<Arriving>().enabled);
    }
}
