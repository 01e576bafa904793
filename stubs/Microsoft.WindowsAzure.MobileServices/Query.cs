// Stand-in for the Azure Mobile client's query description (Microsoft.Azure.Mobile.Client, namespace .Query, not
// served here): a table query on the local store with a filter tree of the node types the app builds.
namespace Microsoft.WindowsAzure.MobileServices.Query
{
    public class MobileServiceTableQueryDescription
    {
        public MobileServiceTableQueryDescription(string tableName)
        {
            TableName = tableName;
        }

        public string TableName { get; private set; }

        public QueryNode Filter { get; set; }
    }

    public abstract class QueryNode
    {
    }

    public enum BinaryOperatorKind
    {
        Equal,
        And
    }

    public sealed class BinaryOperatorNode : QueryNode
    {
        public BinaryOperatorNode(BinaryOperatorKind kind, QueryNode left, QueryNode right)
        {
            OperatorKind = kind;
            LeftOperand = left;
            RightOperand = right;
        }

        public BinaryOperatorKind OperatorKind { get; private set; }

        public QueryNode LeftOperand { get; private set; }

        public QueryNode RightOperand { get; private set; }
    }

    public sealed class MemberAccessNode : QueryNode
    {
        public MemberAccessNode(QueryNode instance, string memberName)
        {
            Instance = instance;
            MemberName = memberName;
        }

        public QueryNode Instance { get; private set; }

        public string MemberName { get; private set; }
    }

    public sealed class ConstantNode : QueryNode
    {
        public ConstantNode(object value)
        {
            Value = value;
        }

        public object Value { get; private set; }
    }
}
