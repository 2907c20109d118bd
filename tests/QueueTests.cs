using System;
using Core.Exceptions;
using Queue;
using Xunit;

namespace Tests
{
    public class QueueTests
    {
        [Fact]
        public void WrongSideThrowsInvalidPropertyExceptionNamingAccessType()
        {
            var sender = new QueueAccess();
            var error = Assert.Throws<InvalidPropertyException>(() => sender.ReadNext());
            Assert.Equal("AccessType", error.PropertyName);
        }
    }
}
