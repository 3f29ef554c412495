/*
 * Tests the cause list that OrderService builds from a host's cancel causes, and lookup by name
 * with GetCancelCause. Each test makes its own InMemoryHost, so these causes never mix with the
 * shared TestHost. The CauseListConnect change set is bound into a read-only collection, which
 * fills once the subscription starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CancelPlugin.App.Wpf.Model;
using CancelPlugin.App.Wpf.Services;
using DynamicData;
using Resto.Front.Api.InMemory;
using Xunit;

namespace CancelPlugin.Tests
{
    public class OrderServiceTests
    {
        private static (OrderService Service, IReadOnlyCollection<DeliveryCancelCauseDto> Causes) Load(params string[] names)
        {
            var host = new InMemoryHost(".", null);
            host.CancelCauses.AddRange(names.Select(n => new DeliveryCancelCause { Name = n }));
            var service = new OrderService(host, null);
            // Bind does nothing until subscribed; Subscribe starts the stream so the collection is
            // filled before it is returned.
            service.CauseListConnect().Bind(out var causes).Subscribe();
            return (service, causes);
        }

        [Fact]
        public void CauseList_AddsVirtualCausesUnderDeleteDataId_AndSkipsNameless()
        {
            var (_, causes) = Load("Гость отказался", null, "Удаление данных ресторана");
            var deleteData = causes.Single(c => c.Name == "Удаление данных ресторана");

            // The nameless host cause is dropped and the two named ones kept, and two virtual
            // causes are added that borrow the delete-data id: 2 + 2 = 4.
            Assert.Equal(4, causes.Count);
            var postpone = causes.Single(c => c.Name == "Перенос времени доставки");
            var noDish = causes.Single(c => c.Name == "Блюда нет");
            Assert.True(postpone.IsVirtual && !postpone.IsVisible && postpone.Id == deleteData.Id);
            Assert.True(noDish.IsVirtual && noDish.IsVisible && noDish.Id == deleteData.Id);
        }

        [Fact]
        public void CauseList_KeepsHostCauses_HidingPostpone()
        {
            // The host already has postpone and no-dish causes, matched here despite lower case
            // and longer names, so no virtual ones are added and the host's postpone cause is
            // still hidden.
            var (_, causes) = Load("перенос времени доставки клиентом", "Блюда нет", "Удаление данных");

            Assert.Equal(3, causes.Count);
            Assert.DoesNotContain(causes, c => c.IsVirtual);
            Assert.False(causes.Single(c => c.Name.StartsWith("перенос")).IsVisible);
        }

        [Fact]
        public void CauseList_WithoutDeleteDataCause_HasNoVirtualCauses()
        {
            var (service, causes) = Load("Гость отказался");

            Assert.Single(causes);
            // With no delete-data cause there is no id to borrow, so neither the list nor a lookup
            // of an unknown name produces a virtual cause.
            Assert.Null(service.GetCancelCause("Нет курьера"));
        }

        [Fact]
        public void GetCancelCause_MatchesPart_ElseVirtualUnderDeleteDataId()
        {
            var (service, causes) = Load("Гость отказался", "Удаление данных ресторана");

            // A lower-case fragment is enough to find a host cause.
            Assert.Equal("Гость отказался", service.GetCancelCause("гость").Name);
            // An unknown name yields a new visible virtual cause with that name and the
            // delete-data id.
            var missing = service.GetCancelCause("Нет курьера");
            Assert.Equal("Нет курьера", missing.Name);
            Assert.True(missing.IsVirtual && missing.IsVisible);
            Assert.Equal(causes.Single(c => c.Name.StartsWith("Удаление")).Id, missing.Id);
        }
    }
}
