using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Xaml;
using Nordato.Domain.Types.Extensions;
using Nordato.Domain.Types.Helpers.Observation;
using Nordato.Domain.Types.Helpers.TextTemplating;
using Nordato.Domain.Types.Policy;
using Xunit;

namespace Nordato.Domain.Types.Tests
{
    public class PolicyAndTextTests
    {
        private static PolicyRequestProperty Document()
        {
            return new PolicyRequestProperty("Document", new List<PolicyRequestProperty>
            {
                new PolicyRequestProperty("Path", @"C:\docs\plan.docx"),
                new PolicyRequestProperty("Author", new List<PolicyRequestProperty> { new PolicyRequestProperty("Name", "Ann") })
            });
        }

        [Fact]
        public void PropertiesAreFoundAndReadByTheirFullNames()
        {
            var document = Document();

            // Find takes the full dotted name, root included.
            var name = document.Find("Document.Author.Name");

            Assert.Equal("Ann", name.Value);
            Assert.Equal("Document.Author.Name", name.FullName);
            Assert.Equal("Ann", PolicyPropertyPath.GetValue(document, "Document.Author.Name"));
            // The third argument is returned when the path is absent.
            Assert.Equal("none", PolicyPropertyPath.GetValue(document, "Document.Author.Mail", "none"));
            // A path that runs past a leaf gives null rather than throwing.
            Assert.Null(document.Find("Document.Author.Name.First"));
            // The name rebuilt from the child-to-parent map matches FullName.
            Assert.Equal("Document.Author.Name", name.GetFullName(document.GetChildParentMappings()));
        }

        [Fact]
        public void SetValueChangesAPropertyAndCreatesAMissingOneOnlyWhenAsked()
        {
            var document = Document();

            // The names given to SetValue are below the root, unlike the full names Find takes.
            document.SetValueForNamedProperty("Path", @"C:\docs\final.docx");
            // Without createPropertyIfNotExist, a missing name is skipped silently: nothing is
            // created and nothing throws.
            document.SetValueForNamedProperty("Title", "Plan");
            Assert.Null(document.Find("Document.Title"));

            document.SetValueForNamedProperty("Title", "Plan", createPropertyIfNotExist: true);

            Assert.Equal(@"C:\docs\final.docx", PolicyPropertyPath.GetValue(document, "Document.Path"));
            Assert.Equal("Plan", document.Find("Document.Title").Value);
            // TextRepresentation lists each property as full name '=' value, ending with "\r\n".
            Assert.Contains("Document.Title=Plan\r\n", document.TextRepresentation);
        }

        [Fact]
        public void SetValueFollowsADottedPathDownTheTree()
        {
            var document = Document();

            document.SetValueForNamedProperty("Author.Name", "Bob");
            // Creation also works at depth: the new property goes under Author, not under the
            // root.
            document.SetValueForNamedProperty("Author.Mail", "bob@example.com", createPropertyIfNotExist: true);

            Assert.Equal("Bob", PolicyPropertyPath.GetValue(document, "Document.Author.Name"));
            Assert.Equal("bob@example.com", PolicyPropertyPath.GetValue(document, "Document.Author.Mail"));
            Assert.Null(document.Find("Document.Mail"));
        }

        [Fact]
        public void PolicyResultKeepsItsFieldsThroughTheDataContractSerializer()
        {
            // A Failure status and an action are set so that non-default members must survive the
            // round trip.
            var result = new PolicyResult { RequestId = Guid.NewGuid(), StatusCode = PolicyResponseStatusCode.Failure, OutcomeCode = "Blocked", Actions = new List<PolicyResultAction> { new PolicyResultAction("Block") } };
            var serializer = new DataContractSerializer(typeof(PolicyResult));

            PolicyResult read;
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, result);
                // The stream is rewound, or ReadObject would start at the end.
                stream.Position = 0;
                read = (PolicyResult)serializer.ReadObject(stream);
            }

            Assert.Equal(result.RequestId, read.RequestId);
            Assert.Equal(PolicyResponseStatusCode.Failure, read.StatusCode);
            Assert.Equal("Blocked", read.OutcomeCode);
            Assert.Equal("Block", Assert.Single(read.Actions).ActionName);
        }

        [Fact]
        public void XamlWriterTurnsAnObjectIntoAPropertyTree()
        {
            // The name given here becomes the root's name.
            var writer = new PolicyRequestPropertyWriter("Sender");

            XamlServices.Transform(new XamlObjectReader(new PolicySender { Name = "Ann", Count = 2, Manager = new PolicySender { Name = "Bob" } }), writer);

            var sender = writer.Result;
            Assert.Equal("Sender", sender.Name);
            Assert.Equal("Ann", PolicyPropertyPath.GetValue(sender, "Sender.Name"));
            // Non-string values are stored as text, so Count 2 reads back as "2".
            Assert.Equal("2", PolicyPropertyPath.GetValue(sender, "Sender.Count"));
            // A nested object becomes a subtree under its property name.
            Assert.Equal("Bob", PolicyPropertyPath.GetValue(sender, "Sender.Manager.Name"));
        }

        [Fact]
        public void FormatCurliesFillsCodesFromEachKindOfContext()
        {
            // Codes match the context key without regard to case, so "items.count" fills
            // {{Items.Count}}.
            Assert.Equal("3 items selected", "{{Items.Count}} items selected".FormatCurlies("items.count", 3));
            Assert.Equal("Ann wrote plan", "{{Author}} wrote {{Title}}".FormatCurlies(new Dictionary<string, string> { { "Author", "Ann" }, { "Title", "plan" } }));
            // The text after the colon reaches the resolver as its parameters.
            Assert.Equal("Date: 2024-03-01", "Date: {{Now:yyyy-MM-dd}}".FormatCurlies((key, parameters) => key == "Now" ? new DateTime(2024, 3, 1).ToString(parameters) : null));
        }

        [Fact]
        public void UnresolvedCodesAreDroppedOrKept()
        {
            var context = new WrappedDictionaryContext<string>(new Dictionary<string, string> { { "Known", "k" } });

            // Unresolved codes vanish by default; leaveUnresolvedCodes keeps them word for word.
            Assert.Equal("k- -", "{{Known}}-{{Unknown}} -".FormatCurlies(context));
            Assert.Equal("k-{{Unknown}} -", "{{Known}}-{{Unknown}} -".FormatCurlies(context, leaveUnresolvedCodes: true));
            // An unclosed "{{" is left as it stands.
            Assert.Equal("open {{ end", "open {{ end".FormatCurlies(context));
        }
    }

    public class ObserverSetTests
    {
        [Fact]
        public void ObserversMayUnsubscribeWhileAMessageOrTheEndGoesOut()
        {
            var set = new ObserverSet<string>();
            var received = new List<string>();
            // The variable is declared first so the lambda can capture it before Subscribe
            // returns.
            IDisposable first = null;
            first = set.Subscribe(new Observer(m => { received.Add("first " + m); first.Dispose(); }, () => received.Add("first end")));
            IDisposable second = null;
            second = set.Subscribe(new Observer(m => received.Add("second " + m), () => { received.Add("second end"); second.Dispose(); }));

            set.Broadcast("a");
            set.Broadcast("b");
            // Dispose sends the end to the remaining observers, and the second unsubscribes from
            // inside that call.
            set.Dispose();

            // The first observer got "a" but neither "b" nor the end, because it unsubscribed
            // during its own OnNext.
            Assert.Equal(new[] { "first a", "second a", "second b", "second end" }, received);
            Assert.False(set.HasObservers);
        }

        private sealed class Observer : IObserver<string>
        {
            private readonly Action<string> onNext;
            private readonly Action onCompleted;

            public Observer(Action<string> onNext, Action onCompleted)
            {
                this.onNext = onNext;
                this.onCompleted = onCompleted;
            }

            public void OnNext(string value) => onNext(value);
            /// <summary>
            /// A stray OnError is rethrown, so it fails the test.
            /// </summary>
            public void OnError(Exception error) => throw error;
            public void OnCompleted() => onCompleted();
        }
    }

    // Mono's System.Xaml gives a class derived straight from object no base type, which the
    // writer reads, so the test objects have a base class of their own.
    public abstract class PolicyParty
    {
        public string Name { get; set; }
    }

    public class PolicySender : PolicyParty
    {
        public int Count { get; set; }
        public PolicySender Manager { get; set; }
    }
}
