<%@ Page Language="C#" AutoEventWireup="true" Inherits="Common_MainPage_Body" %>
<!DOCTYPE html>
<html><head><title>Console</title></head><body></body></html>
