using System;
using System.Linq.Expressions;

namespace ALTEVO.CALLAREL.Client.Extensions
{
    /// <summary>
    /// Builds filter predicates step by step: start from True (for And) or False (for Or).
    /// </summary>
    public static class ExpressionExtensions
    {
        public static Expression<Func<T, bool>> True<T>() => t => true;

        public static Expression<Func<T, bool>> False<T>() => t => false;

        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> left, Expression<Func<T, bool>> right)
            => _Combine(left, right, Expression.AndAlso);

        public static Expression<Func<T, bool>> Or<T>(this Expression<Func<T, bool>> left, Expression<Func<T, bool>> right)
            => _Combine(left, right, Expression.OrElse);

        private static Expression<Func<T, bool>> _Combine<T>(Expression<Func<T, bool>> left, Expression<Func<T, bool>> right, Func<Expression, Expression, BinaryExpression> merge)
        {
            var parameter = left.Parameters[0];
            // The right lambda has its own parameter; rebinding it to the left's leaves one
            // parameter, without which compiling or translating the result fails.
            var rightBody = new ParameterReplacer(right.Parameters[0], parameter).Visit(right.Body);
            // AndAlso and OrElse short-circuit: True<T>().And(p) gives t => true && p(t).
            return Expression.Lambda<Func<T, bool>>(merge(left.Body, rightBody), parameter);
        }

        private class ParameterReplacer : ExpressionVisitor
        {
            private readonly ParameterExpression _from;
            private readonly ParameterExpression _to;

            public ParameterReplacer(ParameterExpression from, ParameterExpression to)
            {
                _from = from;
                _to = to;
            }

            /// <summary>
            /// Matches by reference, not by name, so a nested lambda's parameter of the same name
            /// stays as is.
            /// </summary>
            protected override Expression VisitParameter(ParameterExpression node) => node == _from ? _to : base.VisitParameter(node);
        }
    }
}
