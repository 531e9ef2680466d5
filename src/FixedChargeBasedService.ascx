<%@ Control Language="C#" AutoEventWireup="false" Inherits="Welririx.Billing.FixedChargeBasedService" %>
