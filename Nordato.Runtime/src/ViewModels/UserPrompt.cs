/*
 * View model for a prompt shown to the user, with an optional system icon, a title, content blocks
 * and a collection of commands. Message is a shortcut to the first content block when that block
 * is a string. Observers subscribe through IObservable and are told the prompt is finished when
 * End broadcasts a CompletedEventArgs. AddCommand builds each command around this prompt; a
 * terminating command calls End after its action runs.
 */
namespace Nordato.Runtime.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using Nordato.Domain.Types.Helpers.Observation;
    using Nordato.Runtime.Commands;
    using Nordato.Runtime.Events;

    public class UserPrompt : ViewModel, IObservable<EventArgs>
    {
        /// <summary>
        /// Holds the subscribers that End broadcasts to.
        /// </summary>
        private readonly ObserverSet<EventArgs> observableSource = new ObserverSet<EventArgs>();
        private SystemIcon? systemIcon;
        /// <summary>
        /// Shared by Message and ContentBlocks, which is why each of those setters raises both
        /// notifications.
        /// </summary>
        private object[] contentBlocks;
        private string title;
        private ObservableCollection<UiDelegateCommand> commands;

        public SystemIcon? SystemIcon
        {
            get { return this.systemIcon; }
            set
            {
                this.systemIcon = value;
                this.OnPropertyChanged("SystemIcon");
            }
        }

        public string Title
        {
            get { return this.title; }
            set
            {
                this.title = value;
                this.OnPropertyChanged("Title");
            }
        }

        public string Message
        {
            get
            {
                if (this.contentBlocks != null && this.contentBlocks.Length > 0)
                {
                    // A first block that is not a string gives a null Message even though content
                    // exists.
                    return this.contentBlocks[0] as string;
                }

                return null;
            }

            set
            {
                // Replaces every block with a one-element array; any further blocks are lost.
                this.contentBlocks = new object[] { value };
                this.OnPropertyChanged("Message");
                this.OnPropertyChanged("ContentBlocks");
            }
        }

        public object[] ContentBlocks
        {
            get { return this.contentBlocks; }
            set
            {
                this.contentBlocks = value;
                this.OnPropertyChanged("ContentBlocks");
                this.OnPropertyChanged("Message");
            }
        }

        public ObservableCollection<UiDelegateCommand> Commands
        {
            get
            {
                // Created lazily without a notification; after Commands is set to null, the next
                // read creates a new empty collection.
                if (this.commands == null)
                {
                    this.commands = new ObservableCollection<UiDelegateCommand>();
                }

                return this.commands;
            }

            set
            {
                this.commands = value;
                this.OnPropertyChanged("Commands");
            }
        }

        public IDisposable Subscribe(IObserver<EventArgs> observer)
        {
            return this.observableSource.Subscribe(observer);
        }

        /// <summary>
        /// Terminates the UserPrompt activity
        /// </summary>
        public void End()
        {
            // Each call passes a new CompletedEventArgs to Broadcast; nothing stops End from being
            // called more than once.
            this.observableSource.Broadcast(new CompletedEventArgs());
        }

        /// <summary>
        /// Adds a command to the existing command collection.
        /// Convenient for responding to UserPrompts immediately after being shown.
        /// </summary>
        /// <param name="caption">The button caption to display</param>
        /// <param name="isTerminating">if set to <c>true</c> [is terminating].</param>
        /// <param name="onExecute">The action triggered on the command.</param>
        /// <param name="canExecute">The predicator which decides the command's availability.</param>
        /// <returns>The created command.</returns>
        /// <remarks>Add multiple commands by chaining calls to AddCommand in the form:
        /// prompt.AddCommand(caption, action).AddCommand(caption, action)...</remarks>
        public UserPrompt AddCommand(string caption, bool isTerminating = false, Action<UserPrompt, object> onExecute = null, Func<UserPrompt, object, bool> canExecute = null)
        {
            UiDelegateCommand commandToAdd = null;
            // Missing delegates default to a no-op action and a command that is always available.
            onExecute = onExecute ?? ((UserPrompt up, object o) => { });
            canExecute = canExecute ?? ((UserPrompt up, object o) => { return true; });

            // A terminating command runs onExecute first and then End, so observers hear of
            // completion after the action; if onExecute throws, End is not reached.
            if (isTerminating)
            {
                commandToAdd = new UiDelegateCommand(caption, o =>
                    {
                        // ReSharper disable once PossibleNullReferenceException
                        onExecute(this, o);
                        this.End();
                    }, o => canExecute(this, o));
            }
            else
            {
                commandToAdd = new UiDelegateCommand(caption, o =>
                    {
                        // ReSharper disable once PossibleNullReferenceException
                        onExecute(this, o);
                    }, o => canExecute(this, o));
            }

            // Goes through the Commands getter, so the collection is created if needed.
            this.Commands.Add(commandToAdd);

            // Returns the prompt so calls can be chained.
            return this;
        }
    }
}
