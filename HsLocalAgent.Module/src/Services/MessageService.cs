/*
 * Publishes agent messages through the event aggregator's MessageEvent, which the main view model
 * subscribes to. Updates publish the same instance again so that the consumer can replace it by
 * Id. A countdown message is published once and then published again at each step from a
 * background task, until it reaches zero or is cancelled.
 */
using HsLocalAgent.Module.Infrastructure;
using HsLocalAgent.Module.Model;
using CyreMex.Services.Interfaces;
using Prism.Events;
using System.Threading.Tasks;

namespace HsLocalAgent.Module.Services
{
    public class MessageService : IMessageService
    {
        private IEventAggregator _eventAggregator;

        public MessageService(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        public string GetMessage()
        {
            throw new System.NotImplementedException();
        }

        public void PublishMessage(string message)
        {
            _eventAggregator.GetEvent<MessageEvent>().Publish(new AgentMessage(message));
        }

        public IMessage PublishMessage(string text, MessageType type, object[] pars)
        {
            var mess = CreateMessage(text, type, pars);

            _eventAggregator.GetEvent<MessageEvent>().Publish(mess);

            return mess;
        }

        public IMessage PublishMessage(string text, MessageType type)
        {
            var mess = new AgentMessage(text, type);
            _eventAggregator.GetEvent<MessageEvent>().Publish(mess);
            return mess;
        }

        public void PublishMessage(IMessage message)
        {
            _eventAggregator.GetEvent<MessageEvent>().Publish(message);
        }

        public IMessage UpdateMessage(IMessage message)
        {
            _eventAggregator.GetEvent<MessageEvent>().Publish(message);
            return message;
        }

        public async Task<IMessage> PublishMessageAsync(string text, MessageType type, object[] pars)
        {
            return await (StartCountDown(text, type, pars) ?? Task.FromResult<IMessage>(null));
        }

        IMessage CreateMessage(string text, MessageType type, object[] pars)
        {
            // More than four parameters marks a countdown message; for example, a five-element
            // array gives a CountDownMessage.
            if (pars.Length > 4)
            {
                return new CountDownMessage(text, type, pars);
            }

            return new AgentMessage(text, type, pars);
        }

        Task<IMessage> StartCountDown(string text, MessageType type, object[] pars)
        {
            // Element 0 must be a CancellationTokenSource, or null is returned instead of a task.
            // Elements 1 and 2 are the start time and the step, both in whole seconds.
            if (!(pars[0] is System.Threading.CancellationTokenSource tokenSource)) return null;
            var countDownToken = tokenSource.Token;
            return Task.Factory.StartNew(() =>
            {
                int countDownTime = (int)pars[1];
                int countDownStep = (int)pars[2];
                var mess = PublishMessage(string.Format(text, countDownTime), type, pars);

                while (countDownTime > 0)
                {
                    System.Threading.Thread.Sleep(countDownStep * 1000);

                    // Checked only after each sleep, so a cancel takes effect up to one step late
                    // and returns the message as last shown.
                    if (countDownToken.IsCancellationRequested)
                    {
                        return mess;
                    }

                    // Trace: time 10 with step 3 shows 10, then 7, 4, 1 and 0, each after a wait
                    // of one step. A step of 0 never lowers the time, so only cancellation ends
                    // the loop.
                    countDownTime = System.Math.Max(countDownTime - countDownStep, 0);

                    mess.Text = string.Format(text, countDownTime);
                    mess.Pars[1] = countDownTime;

                    UpdateMessage(mess);
                }

                mess.Update(mess);
                return mess;
            }, countDownToken);
        }
    }
}
