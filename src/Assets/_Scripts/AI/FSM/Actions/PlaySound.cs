/*
 * Node action that ends immediately with success and does no other work.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Assets.Scripts.Messaging;
using Assets.Scripts.Audio;


namespace NodeCanvas.Tasks.Actions
{
    [Category("PartyHard2/Sound")]
    [Name("Play Sound")]
    public class PlaySound : ActionTask
    {
        protected override void OnExecute()
        {
            EndAction(true);
        }
    }
}
