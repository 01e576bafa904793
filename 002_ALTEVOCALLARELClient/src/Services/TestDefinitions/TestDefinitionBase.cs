/*
 * Provides the shared run state, commands and log collection for test definitions that a UI binds
 * to. CurrentTestRun holds the Id of the running test, or an empty string when none runs, and
 * every instance keeps it in step through TestRunChangedEvent. As a result Start is enabled on all
 * tests only while nothing runs, and Stop only on the running test. Starting sets and publishes
 * the Id and then awaits the subclass's Execute, while stopping clears the value and publishes the
 * empty string. Logging goes _InitLog, then any number of _LogMessage calls, then _FinishLog,
 * which publishes the collected lines on SaveTestLogEvent.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Prism.Events;

using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Interfaces;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Ioc;

namespace ALTEVO.CALLAREL.Client.Services.TestDefinitions
{
    public abstract class TestDefinitionBase : BindableBase, ITestDefinition
    {
        protected readonly ILocalizer _localizer;
        protected readonly IEventAggregator _eventAggregator;

        protected string _id;
        protected string _currentTestRun;
        protected string _name;
        protected string _output;
        protected IList<TestParameter> _parameters;
        protected DelegateCommand _startCommand;
        protected DelegateCommand _stopCommand;
        protected DelegateCommand _showReportCommand;
        protected DelegateCommand _sendReportCommand;

        /// <summary>
        /// Folder under local storage where subclasses place temporary test files.
        /// </summary>
        protected readonly string _testImagesFolderName = "TestImages";
        /// <summary>
        /// Starts empty and is replaced by _InitLog, so messages logged before _InitLog are
        /// discarded.
        /// </summary>
        private List<string> _testLog = new List<string> ();

        /// <summary>
        /// Services are resolved from the application container, so construction needs App.Current
        /// and its container to be available.
        /// </summary>
        public TestDefinitionBase ()
        {
            this._eventAggregator = App.Current.Container.Resolve<IEventAggregator> ();
            this._localizer = App.Current.Container.Resolve<ILocalizer> ();

            // ObservesProperty re-evaluates CanExecute whenever CurrentTestRun changes, which is
            // how a start or stop in any test enables or disables these commands.
            this.StartCommand = new DelegateCommand (async () => await _RunTest ( ), this._CanRunTest).ObservesProperty (( ) => CurrentTestRun);
            this.StopCommand = new DelegateCommand (this._StopTest, this._CanStopTest).ObservesProperty (( ) => CurrentTestRun);
            this.ShowReportCommand = new DelegateCommand (this._ShowReport);
            this.SendReportCommand = new DelegateCommand (this._SendReport);

            // The empty string, not null, is the idle value that _CanRunTest compares against.
            this.CurrentTestRun = "";

            // Every instance subscribes, so a publish from one test updates CurrentTestRun on all
            // of them, the publisher included.
            this._eventAggregator.GetEvent<TestRunChangedEvent> ().Subscribe (TestRunChangedHandler);
        }

        /// <summary>
        /// The comparison leaves the value untouched when it already matches, as it does for the
        /// test that published it.
        /// </summary>
        protected void TestRunChangedHandler (string testId)
        {
            if (this.CurrentTestRun != testId)
            {
                this.CurrentTestRun = testId;
            }
        }

        #region Command handlers
        protected bool _CanRunTest ()
        {
            return CurrentTestRun == "";
        }

        /// <summary>
        /// The local value is set before publishing, so this instance's own handler finds it
        /// already equal. Execute keeps running until the subclass returns, and subclasses watch
        /// CurrentTestRun to notice a stop.
        /// </summary>
        protected async Task _RunTest ()
        {
            this.CurrentTestRun = this.Id;
            this._eventAggregator.GetEvent<TestRunChangedEvent> ().Publish (this.Id);
            await Execute ();
        }

        protected abstract Task Execute ();


        /// <summary>
        /// True only on the test whose Id matches the running one.
        /// </summary>
        protected bool _CanStopTest ()
        {
            return CurrentTestRun == Id;
        }
        /// <summary>
        /// Publishing the empty string resets CurrentTestRun on every instance, re-enabling Start
        /// everywhere; a running subclass can watch this value to end its work.
        /// </summary>
        protected void _StopTest ()
        {
            CurrentTestRun = "";
            this._eventAggregator.GetEvent<TestRunChangedEvent> ().Publish ("");
        }

        #endregion


        #region Logging

        /// <summary>
        /// Starts a fresh log in which each line is prefixed with the UTC time in round-trip "O"
        /// format.
        /// </summary>
        protected void _InitLog (string testInitMessage)
        {
            this._testLog = new List<string>
            {
                $"{DateTimeOffset.UtcNow:O} - {testInitMessage}"
            };
        }

        protected void _LogMessage (string message)
        {
            this._testLog.Add ($"{DateTimeOffset.UtcNow:O} - {message}");
        }

        /// <summary>
        /// Appends a closing line and publishes the log with this test's Id; storing it is left to
        /// the event's subscribers.
        /// </summary>
        protected void _FinishLog ()
        {
            this._testLog.Add ($"{DateTimeOffset.UtcNow:O} - Test finished");

            TestLog testLog = new TestLog
            {
                TestId = this.Id,
                Log = this._testLog
            };

            _eventAggregator.GetEvent<SaveTestLogEvent> ().Publish (testLog);
        }

        /// <summary>
        /// The report commands have no CanExecute and only publish this test's Id; opening or
        /// sending is done by the subscribers.
        /// </summary>
        private void _ShowReport ()
        {
            this._eventAggregator.GetEvent<OpenTestLogEvent> ().Publish (this.Id);
        }

        private void _SendReport ()
        {
            this._eventAggregator.GetEvent<SendTestLogEvent> ().Publish (this.Id);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Used as the value of CurrentTestRun while this test runs and as the key in every
        /// published event.
        /// </summary>
        public string Id
        {
            get
            {
                return this._id;
            }
            set
            {
                this.SetProperty (ref _id, value);
            }
        }
        /// <summary>
        /// SetProperty raises PropertyChanged only when the value differs, and that notification is
        /// what re-evaluates the Start and Stop commands.
        /// </summary>
        public string CurrentTestRun
        {
            get
            {
                return this._currentTestRun;
            }
            set
            {
                this.SetProperty (ref _currentTestRun, value);
            }
        }
        public string Name
        {
            get
            {
                return this._name;
            }
            protected set
            {
                this.SetProperty (ref _name, value);
            }
        }
        public string Output
        {
            get
            {
                return this._output;
            }
            protected set
            {
                this.SetProperty (ref _output, value);
            }
        }
        /// <summary>
        /// Inputs whose string Value a subclass reads when it executes.
        /// </summary>
        public IList<TestParameter> Parameters
        {
            get
            {
                return this._parameters;
            }
            protected set
            {
                this.SetProperty (ref _parameters, value);
            }
        }
        public DelegateCommand StartCommand
        {
            get
            {
                return this._startCommand;
            }
            protected set
            {
                this.SetProperty (ref _startCommand, value);
            }
        }
        public DelegateCommand StopCommand
        {
            get
            {
                return this._stopCommand;
            }
            protected set
            {
                this.SetProperty (ref _stopCommand, value);
            }
        }
        public DelegateCommand ShowReportCommand
        {
            get
            {
                return this._showReportCommand;
            }
            protected set
            {
                this.SetProperty (ref _showReportCommand, value);
            }
        }
        public DelegateCommand SendReportCommand
        {
            get
            {
                return this._sendReportCommand;
            }
            protected set
            {
                this.SetProperty (ref _sendReportCommand, value);
            }
        }
        #endregion
    }
}
